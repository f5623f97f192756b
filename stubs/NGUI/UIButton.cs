// Stand-in for NGUI's UIButton: a clickable widget.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
