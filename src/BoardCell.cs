using UnityEngine;

/// <summary>A board cell: dead or healed land, maybe under fog, holding at most one object.</summary>
public class BoardCell
{
    public readonly int X;
    public readonly int Y;
    public bool IsHealed;
    public Component_FogArea FogArea;
    public DrawnObject Occupant;

    public BoardCell(int x, int y)
    {
        X = x;
        Y = y;
    }

    public bool IsFogged
    {
        get { return FogArea != null && FogArea.IsFogged; }
    }

    public bool IsFree
    {
        get { return !IsFogged && Occupant == null; }
    }

    public Vector3 WorldPosition
    {
        get { return new Vector3(X, Y, 0f); }
    }
}
