// Stand-in for NGUI's UIWidget: a drawable UI element; keeps its alpha, width and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
    public int width = 100;
    public int depth;
}
