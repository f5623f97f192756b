// Stand-in for NGUI's UICenterOnChild: centres a scroll view on one of its children; records which one.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target != null ? target.gameObject : null;
    }
}
