using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves drawn objects between board cells (flying to their new cell), one move per object.
/// </summary>
public class MasterObjectMover : Singleton<MasterObjectMover>
{
    const float k_moveSpeed = 8f;

    readonly Dictionary<DrawnObject, BoardCell> m_moves = new Dictionary<DrawnObject, BoardCell>();

    /// <summary>
    /// Sends an object to a cell: it belongs to the cell at once and flies there.
    /// </summary>
    public void MoveTo(DrawnObject obj, BoardCell cell)
    {
        Vector3 from = obj.transform.position;
        Singleton<Board>.Instance.Place(obj, cell);
        obj.transform.position = from;
        m_moves[obj] = cell;
    }

    void Update()
    {
        foreach (KeyValuePair<DrawnObject, BoardCell> move in new List<KeyValuePair<DrawnObject, BoardCell>>(m_moves))
        {
            DrawnObject obj = move.Key;
            if (obj == null)
            {
                m_moves.Remove(obj);
                continue;
            }
            Vector3 target = move.Value.WorldPosition;
            Vector3 toTarget = target - obj.transform.position;
            float step = k_moveSpeed * Time.deltaTime;
            if (toTarget.magnitude <= step)
            {
                obj.transform.position = target;
                m_moves.Remove(obj);
            }
            else
            {
                obj.transform.position += toTarget * (step / toTarget.magnitude);
            }
        }
    }

    /// <summary>
    /// Moves of the scene being left are dropped.
    /// </summary>
    public void SceneChangeCleanup()
    {
        m_moves.Clear();
    }
}
