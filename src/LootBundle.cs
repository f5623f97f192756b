using System.Collections.Generic;
using UnityEngine;

/// <summary>The prefabs an object releases as loot, in order.</summary>
public class LootBundle
{
    readonly List<GameObject> m_prefabs = new List<GameObject>();

    public int Count
    {
        get { return m_prefabs.Count; }
    }

    public void AddLoot(GameObject prefab)
    {
        m_prefabs.Add(prefab);
    }

    public GameObject GetPrefabAtIndex(int index)
    {
        return m_prefabs[index];
    }
}
