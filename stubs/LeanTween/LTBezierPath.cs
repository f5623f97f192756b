// Stand-in for LeanTween's LTBezierPath: cubic Bézier curves given in groups of 4 points, in LeanTween's order
// (start point, end control, start control, end point).
using UnityEngine;

public class LTBezierPath
{
    private readonly Vector3[] m_pts;

    public LTBezierPath(Vector3[] pts)
    {
        m_pts = pts;
    }

    // The point at ratio 0..1 along the whole path (each curve takes an equal share of the ratio).
    public Vector3 point(float ratio)
    {
        int count = m_pts.Length / 4;
        float scaled = Mathf.Clamp01(ratio) * count;
        int i = Mathf.Min((int)scaled, count - 1);
        float t = scaled - i;
        Vector3 p0 = m_pts[i * 4];
        Vector3 p1 = m_pts[i * 4 + 2];
        Vector3 p2 = m_pts[i * 4 + 1];
        Vector3 p3 = m_pts[i * 4 + 3];
        float u = 1f - t;
        return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
    }
}
