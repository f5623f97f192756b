using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The dragon part of a drawn object; Monsters lists the dragons of the level played.</summary>
public class Monster : MonoBehaviour, IComparable<Monster>
{
    public static List<Monster> Monsters = new List<Monster>();

    public string FirstName = string.Empty;
    public bool Summoned;
    /// <summary>Shown by the dragon book: no longer counted on its badge.</summary>
    public bool SeenInDragonBook;
    public string m_currentLevelID = string.Empty;

    public DrawnObject DrawnObj
    {
        get { return GetComponent<DrawnObject>(); }
    }

    public MonsterDefinition MonsterDef
    {
        get
        {
            MonsterDefinition definition;
            MonsterDefinition.Definitions.TryGetValue(DrawnObj.m_prefabName, out definition);
            return definition;
        }
    }

    public int Power
    {
        get { return MonsterDef.Power; }
    }

    void Awake()
    {
        Monsters.Add(this);
        if (Game.Instance != null && Game.Instance.CurrentLevel != null)
        {
            m_currentLevelID = Game.Instance.CurrentLevel.ID;
        }
    }

    void OnDestroy()
    {
        Monsters.Remove(this);
    }

    public static int TotalDragonPower
    {
        get
        {
            int power = 0;
            foreach (Monster monster in Monsters)
            {
                power += monster.Power;
            }
            return power;
        }
    }

    /// <summary>How many dragon kinds the player has discovered.</summary>
    public static int GetTotalDragonsDiscovered()
    {
        int count = 0;
        foreach (MatchObjectDefinition definition in MatchObjectDefinition.Definitions.Values)
        {
            if (definition.IsAMonsterDef
                && definition.m_discoveryState != DiscoveryItemStateID.Unknown
                && definition.m_discoveryState != DiscoveryItemStateID.Undiscovered)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>Dragons made by merging, not summoned, that the dragon book has not shown yet.</summary>
    public static int CountMergesForDragonBookPIP()
    {
        int count = 0;
        foreach (Monster monster in Monsters)
        {
            if (!monster.Summoned && !monster.SeenInDragonBook)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>Every dragon of the loaded level now belongs to it.</summary>
    public static void LevelLoadComplete()
    {
        foreach (Monster monster in Monsters)
        {
            monster.m_currentLevelID = Game.Instance.CurrentLevel.ID;
        }
    }

    public static void Monster_SceneChangeCleanup()
    {
        Monsters.RemoveAll(m => m == null);
    }

    /// <summary>Dragon book order: the definitions' book order, then name.</summary>
    public int CompareTo(Monster other)
    {
        int order = DrawnObj.Definition.CollectionBookSortOrder.CompareTo(other.DrawnObj.Definition.CollectionBookSortOrder);
        if (order != 0)
        {
            return order;
        }
        return string.Compare(FirstName, other.FirstName, StringComparison.Ordinal);
    }
}
