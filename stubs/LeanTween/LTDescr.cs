// Stand-in for LeanTween's LTDescr: one tween, moved on by the engine stand-in's frame loop.
using System.Collections;
using UnityEngine;

public class LTDescr
{
    internal enum Kind
    {
        Move,
        MoveLocal,
        MoveCurved,
        Scale
    }

    private readonly GameObject m_target;
    private readonly Kind m_kind;
    private readonly Vector3 m_to;
    private readonly LTBezierPath m_path;
    private readonly float m_time;
    private Vector3 m_from;
    private float m_passed;
    private float m_delay;
    private bool m_begun;
    private bool m_orientToPath2d;
    private LeanTweenType m_ease = LeanTweenType.linear;
    private bool m_finished;

    internal LTDescr(GameObject target, Kind kind, Vector3 to, LTBezierPath path, float time)
    {
        m_target = target;
        m_kind = kind;
        m_to = to;
        m_path = path;
        m_time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        m_ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        m_delay = delay;
        return this;
    }

    public LTDescr setOrientToPath2d(bool doesOrient2d)
    {
        m_orientToPath2d = doesOrient2d;
        return this;
    }

    // Yielded from a coroutine: waits until the tween has finished (or was cancelled).
    public IEnumerator Wait()
    {
        while (!m_finished)
        {
            yield return null;
        }
    }

    private Vector3 Current
    {
        get
        {
            Transform t = m_target.transform;
            switch (m_kind)
            {
                case Kind.MoveLocal:
                    return t.localPosition;
                case Kind.Scale:
                    return t.localScale;
                default:
                    return t.position;
            }
        }
    }

    private void Apply(float ratio)
    {
        Transform t = m_target.transform;
        switch (m_kind)
        {
            case Kind.Move:
                t.position = Vector3.LerpUnclamped(m_from, m_to, ratio);
                break;
            case Kind.MoveLocal:
                t.localPosition = Vector3.LerpUnclamped(m_from, m_to, ratio);
                break;
            case Kind.Scale:
                t.localScale = Vector3.LerpUnclamped(m_from, m_to, ratio);
                break;
            case Kind.MoveCurved:
                Vector3 p = m_path.point(ratio);
                if (m_orientToPath2d)
                {
                    Vector3 ahead = m_path.point(Mathf.Min(1f, ratio + 0.001f));
                    Vector3 behind = m_path.point(Mathf.Max(0f, ratio - 0.001f));
                    float angle = Mathf.Atan2(ahead.y - behind.y, ahead.x - behind.x) * Mathf.Rad2Deg;
                    t.eulerAngles = new Vector3(0f, 0f, angle);
                }
                t.position = p;
                break;
        }
    }

    // Moves the tween on by dt seconds; true once it has finished.
    internal bool Advance(float dt)
    {
        if (m_finished)
        {
            return true;
        }
        if (!m_target)
        {
            m_finished = true;
            return true;
        }
        if (m_delay > 0f)
        {
            m_delay -= dt;
            if (m_delay > 0f)
            {
                return false;
            }
            dt = -m_delay;
        }
        if (!m_begun)
        {
            m_begun = true;
            m_from = Current;
        }
        m_passed += dt;
        float ratio = m_time <= 0f ? 1f : Mathf.Clamp01(m_passed / m_time);
        Apply(Ease(m_ease, ratio));
        m_finished = ratio >= 1f;
        return m_finished;
    }

    private static float Ease(LeanTweenType ease, float t)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeOutQuad:
                return t * (2f - t);
            case LeanTweenType.easeInOutSine:
                return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
            case LeanTweenType.easeOutBack:
                t -= 1f;
                return t * t * ((back + 1f) * t + back) + 1f;
            // Ease types other than these four run linearly in this stub, while LeanTween gives
            // each of its ease types its own curve.
            default:
                return t;
        }
    }
}
