// Stand-in for NGUI's UIWidget: a drawable UI element; keeps its colour, alpha, size and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
