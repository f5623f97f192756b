using UnityEngine;

/// <summary>Keeps its object at one scale, whatever else changes it.</summary>
public class Component_MaintainScale : MonoBehaviour
{
    Vector3 m_scale;

    void Awake()
    {
        m_scale = transform.localScale;
    }

    public void SetNewScale(Vector3 scale)
    {
        m_scale = scale;
        transform.localScale = scale;
    }

    void LateUpdate()
    {
        if (transform.localScale != m_scale)
        {
            transform.localScale = m_scale;
        }
    }
}
