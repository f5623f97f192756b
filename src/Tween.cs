using UnityEngine;

/// <summary>The game's tweens, run by LeanTween.</summary>
public static class Tween
{
    const float k_punchScale = 1.25f;
    const float k_shakeSeconds = 0.3f;
    const float k_shakeDistance = 0.15f;

    /// <summary>Moves an object to (x, y) in the given seconds, easing in and out or at an even speed.</summary>
    public static LTDescr MoveTo(GameObject obj, string tweenName, bool easeInOut, float time, float x, float y)
    {
        return LeanTween.move(obj, new Vector2(x, y), time).setEase(easeInOut ? LeanTweenType.easeInOutSine : LeanTweenType.linear);
    }

    /// <summary>Makes an object swell and settle back to its scale, after a delay.</summary>
    public static LTDescr PunchScale(GameObject obj, string tweenName, float delay = 0f, float time = 0.5f)
    {
        Vector3 scale = obj.transform.localScale;
        LeanTween.scale(obj, scale * k_punchScale, time * 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutQuad);
        return LeanTween.scale(obj, scale, time * 0.5f).setDelay(delay + time * 0.5f).setEase(LeanTweenType.easeInQuad);
    }

    /// <summary>Shakes the main camera briefly and puts it back.</summary>
    public static void ShakeCamera()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }
        GameObject cam = camera.gameObject;
        Vector3 rest = cam.transform.position;
        float step = k_shakeSeconds / 4f;
        LeanTween.move(cam, rest + new Vector3(k_shakeDistance, 0f, 0f), step);
        LeanTween.move(cam, rest - new Vector3(k_shakeDistance, 0f, 0f), step).setDelay(step);
        LeanTween.move(cam, rest + new Vector3(0f, k_shakeDistance, 0f), step).setDelay(step * 2f);
        LeanTween.move(cam, rest, step).setDelay(step * 3f);
    }
}
