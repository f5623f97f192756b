// Stand-in for NGUI's UIGrid: lays its active children out in one row of cells, on Start and on the Update
// after it is enabled (then switches itself off), as NGUI does.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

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
        int column = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(column++ * cellWidth, 0f, child.localPosition.z);
            }
        }
    }
}
