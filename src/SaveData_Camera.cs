using System;

/// <summary>Where the camera looked and how far it was zoomed.</summary>
[Serializable]
public class SaveData_Camera
{
    public float m_x;
    public float m_y;
    public float m_zoom;
}
