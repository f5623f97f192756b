using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fogged area of the board. Its cells can't be used until it is unfogged (a fog goal met or a
/// premium land bought).
/// </summary>
public class Component_FogArea : MonoBehaviour
{
    public string m_areaID;
    /// <summary>
    /// 1 to 3 for the premium lands, 0 for other fog.
    /// </summary>
    public int m_premiumIndex;
    public Goal m_fogGoal;
    public readonly List<BoardCell> m_cells = new List<BoardCell>();

    bool m_fogged = true;

    public bool IsFogged
    {
        get { return m_fogged; }
    }

    public void Unfog()
    {
        if (!m_fogged)
        {
            return;
        }
        m_fogged = false;
        Debug.Log("[Board] Fog area " + m_areaID + " cleared (" + m_cells.Count + " cells)");
    }

    /// <summary>
    /// Puts a cleared area back to cleared without the log, when a saved board is restored.
    /// </summary>
    public void SetClearedFromSave()
    {
        m_fogged = false;
    }
}
