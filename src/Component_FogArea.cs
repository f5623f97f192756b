using System.Collections.Generic;
using UnityEngine;

/// <summary>A fogged area of the board; its cells can't be used until it is unfogged.</summary>
public class Component_FogArea : MonoBehaviour
{
    public string m_areaID;
    /// <summary>1 to 3 for the premium lands, 0 for other fog.</summary>
    public int m_premiumIndex;
    public Goal m_fogGoal;
    public readonly List<BoardCell> m_cells = new List<BoardCell>();

    bool m_cleared;

    public bool IsFogged
    {
        get { return !m_cleared; }
    }

    public void Unfog()
    {
        if (!m_cleared)
        {
            m_cleared = true;
            Debug.Log("[Board] Fog area " + m_areaID + " cleared (" + m_cells.Count + " cells)");
        }
    }

    public void SetClearedFromSave()
    {
        m_cleared = true;
    }
}
