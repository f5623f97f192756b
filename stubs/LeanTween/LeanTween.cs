// Stand-in for LeanTween: starts tweens on game objects; the engine stand-in's frame loop moves them on.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> s_tweens = new List<LTDescr>();

    private static LTDescr Add(LTDescr tween)
    {
        s_tweens.Add(tween);
        return tween;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Move, to, null, time));
    }

    // As LeanTween does for a 2D target: the object keeps its z.
    public static LTDescr move(GameObject gameObject, Vector2 to, float time)
    {
        return move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
    }

    public static LTDescr move(GameObject gameObject, LTBezierPath to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveCurved, Vector3.zero, to, time));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, to, null, time));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Scale, to, null, time));
    }

    // Called by the engine stand-in once per frame.
    internal static void UpdateTweens(float dt)
    {
        foreach (LTDescr tween in s_tweens.ToArray())
        {
            if (tween.Advance(dt))
            {
                s_tweens.Remove(tween);
            }
        }
    }

    internal static void ResetTweens()
    {
        s_tweens.Clear();
    }
}
