// Stand-in for NGUI's UIPanel: the container that draws and clips widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
