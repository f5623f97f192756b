/*
 * Instantiates an effect at a position and schedules its destruction after the lifetime. Each
 * effect is tracked so a scene change can destroy any that are still alive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>One-shot particle effects, removed after their lifetime.</summary>
public static class ParticleManager
{
    public const float k_defaultLifetime = 1.5f;

    static readonly List<GameObject> s_effects = new List<GameObject>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, float lifetime = k_defaultLifetime)
    {
        GameObject effect = (GameObject)Object.Instantiate(prefab);
        effect.name = prefab.name;
        effect.transform.position = position;
        Object.Destroy(effect, lifetime);
        // Already-destroyed entries compare equal to null under Unity's equality, so they are
        // pruned before each add to keep the list short.
        s_effects.RemoveAll(e => e == null);
        s_effects.Add(effect);
        return effect;
    }

    /// <summary>Effects still playing when the scene changes are removed.</summary>
    public static void SceneChangeCleanup()
    {
        foreach (GameObject effect in s_effects)
        {
            if (effect != null)
            {
                Object.Destroy(effect);
            }
        }
        s_effects.Clear();
    }
}
