// Stand-in for NGUI's UIButton: a clickable widget that can be switched off.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}
