// Stand-in for NGUI's UIGrid: lays its active children out in cells, row by row (maxPerLine per row, 0 = one row).
// As in NGUI it lays out on Start and on the Update after it is enabled, then switches itself off.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    private void Start()
    {
        Reposition();
        enabled = false;
    }

    private void Update()
    {
        Reposition();
        enabled = false;
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        for (int i = 0; i < children.Count; i++)
        {
            int column = maxPerLine > 0 ? i % maxPerLine : i;
            int row = maxPerLine > 0 ? i / maxPerLine : 0;
            children[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, children[i].localPosition.z);
        }
    }
}
