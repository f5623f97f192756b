using System.Collections.Generic;
using UnityEngine;

/// <summary>An enemy of a level (a zomblin). Enemies lists those of the level being played.</summary>
public class Enemy : MonoBehaviour
{
    public static readonly List<Enemy> Enemies = new List<Enemy>();

    void Awake()
    {
        Enemies.Add(this);
    }

    void OnDestroy()
    {
        Enemies.Remove(this);
    }

    public static void Enemy_SceneChangeCleanup()
    {
        Enemies.RemoveAll(e => e == null);
    }
}
