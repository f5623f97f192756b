/*
 * Static helpers with no shared state: prefixed logging, random ranges, enum parsing by name,
 * prefab instantiation and UI particle placement.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Game-wide helpers: random numbers, enum parsing, prefab creation, logging.</summary>
public static class Globals
{
    public static void Init()
    {
        LogUnityMessage("Globals initialized on " + Application.platform);
    }

    public static void LogUnityMessage(string message)
    {
        Debug.Log("[Game] " + message);
    }

    public static float Random(float min, float max)
    {
        // For floats, Unity's Range can return either end.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>min to max, both inclusive.</summary>
    public static int RandomInt(int min, int max)
    {
        // Unity's int Range excludes its max, so adding 1 makes max reachable: RandomInt(1, 3)
        // calls Range(1, 4) and returns 1, 2 or 3.
        return UnityEngine.Random.Range(min, max + 1);
    }

    public static T GetEnumValue<T>(string name) where T : struct
    {
        // Enum.Parse here is case-sensitive and throws on a name that is not in T.
        return (T)Enum.Parse(typeof(T), name);
    }

    public static GameObject CreateFromPrefab(string prefabName)
    {
        return Object.Instantiate(PrefabDB.GetPrefab(prefabName));
    }

    /// <summary>A UI particle effect at the given UI object, under its parent.</summary>
    public static GameObject CreateUIParticles(string prefabName, GameObject atObject)
    {
        GameObject particles = CreateFromPrefab(prefabName);
        // Parenting to the UI object's parent keeps the effect in the same UI hierarchy; the
        // position is then copied in world space.
        particles.transform.parent = atObject.transform.parent;
        particles.transform.position = atObject.transform.position;
        return particles;
    }

    public static void GarbageCollect()
    {
        GC.Collect();
    }

    public static void SendFeedbackEmail_Negative()
    {
        LogUnityMessage("Opening the feedback email");
        Application.OpenURL("mailto:feedback@example.com?subject=Feedback");
    }
}
