// Stand-in for NGUI's UIScrollView: a scrolled area; ResetPosition scrolls back to where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private bool m_startKnown;
    private Vector3 m_startPosition;

    private void Awake()
    {
        m_startKnown = true;
        m_startPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        if (m_startKnown)
        {
            transform.localPosition = m_startPosition;
        }
    }
}
