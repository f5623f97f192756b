using System.Linq;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// An object made from a PrefabDB prefab: it stands in a board cell or shows as a HUD icon. Its
/// definition is the MatchObjectDefinition of its prefab name.
/// </summary>
public class DrawnObject : MonoBehaviour
{
    public string m_prefabName;
    public BoardCell Cell;

    LootBundle m_customLootBundle;

    public MatchObjectDefinition Definition
    {
        get
        {
            MatchObjectDefinition definition;
            MatchObjectDefinition.Definitions.TryGetValue(m_prefabName, out definition);
            return definition;
        }
    }

    public GameObject Root
    {
        get { return gameObject; }
    }

    /// <summary>The loot packed inside the object; an object holding loot is a loot orb.</summary>
    public LootBundle CustomLootBundle
    {
        get { return m_customLootBundle; }
        set
        {
            m_customLootBundle = value;
            if (GetComponent<LootOrb>() == null)
            {
                gameObject.AddComponent<LootOrb>();
            }
        }
    }

    public bool HasCustomLoot
    {
        get { return m_customLootBundle != null && m_customLootBundle.Count > 0; }
    }

    /// <summary>Makes an object in a free cell (the one given, or else one found) with the impact particle on it; null when the board is full.</summary>
    public static DrawnObject CreateInFreeCell(GameObject prefab, GameObject impactParticlePrefab = null, bool playImpactParticle = true, bool nearCameraCenter = true, bool countAsDiscovery = true, BoardCell freeCell = null)
    {
        BoardCell cell = freeCell ?? Singleton<Board>.Instance.GetFreeCell(nearCameraCenter);
        if (cell == null)
        {
            GuiManager.ErrorMessage("No free cell on the board for " + prefab.name);
            return null;
        }
        DrawnObject obj = Create(prefab, cell);
        LevelUtils.Stats.ObjectsCreated++;
        if (playImpactParticle && impactParticlePrefab != null)
        {
            ParticleManager.Spawn(impactParticlePrefab, cell.WorldPosition);
        }
        if (countAsDiscovery)
        {
            Menu_ItemsDiscovered.TryItemDiscovered(obj);
        }
        if (Singleton<InLevel_UIEventHandler>.Exists)
        {
            Menu_DragonBook.TryUpdateDragonBookPIP(obj);
        }
        UpdateGoals(obj, true);
        return obj;
    }

    // The level's goals follow the board: a made object counts for its "make" goals, "have" goals are recounted.
    static void UpdateGoals(DrawnObject obj, bool created)
    {
        if (!GoalManager.GoalProgressionEnabled || Game.Instance == null || Game.Instance.CurrentLevel == null)
        {
            return;
        }
        bool recountHaveGoals = false;
        foreach (Goal goal in Game.Instance.CurrentLevel.Data.ActiveStarGoals.Concat(Game.Instance.CurrentLevel.Data.FogGoals))
        {
            if (goal.ObjectID == obj.m_prefabName && goal.Type == Goal.k_typeMakeObject && created)
            {
                goal.SetProgress(goal.Progress + 1, true);
            }
            recountHaveGoals |= goal.ObjectID == obj.m_prefabName && goal.Type == Goal.k_typeHaveObject;
        }
        if (recountHaveGoals)
        {
            GoalManager.HomeLoaded_RefreshHaveObjectGoals();
        }
    }

    public static DrawnObject Create(GameObject prefab, BoardCell cell)
    {
        DrawnObject obj = Instantiate(prefab);
        Singleton<Board>.Instance.Place(obj, cell);
        Debug.Log("[Board] " + obj.m_prefabName + " created at (" + cell.X + "," + cell.Y + ")");
        return obj;
    }

    static DrawnObject Instantiate(GameObject prefab)
    {
        GameObject clone = (GameObject)Object.Instantiate(prefab);
        clone.name = prefab.name;
        DrawnObject obj = clone.GetComponent<DrawnObject>() ?? clone.AddComponent<DrawnObject>();
        obj.m_prefabName = prefab.name;
        return obj;
    }

    /// <summary>Shows a prefab in an NGUI icon widget: made under the widget and handed to it.</summary>
    public static DrawnObject CreateIcon_ForNGUI(GameObject prefab, Component_NGUI_DrawnObjectIcon icon)
    {
        DrawnObject obj = Instantiate(prefab);
        // An icon is only a picture, not a dragon of the level.
        Monster monster = obj.GetComponent<Monster>();
        if (monster != null)
        {
            DestroyImmediate(monster);
        }
        obj.transform.parent = icon.transform;
        obj.transform.localPosition = Vector3.zero;
        icon.DrawnObj = obj;
        return obj;
    }

    // Tapped on the board: a pickup of the event's currency is credited and goes.
    void OnClick()
    {
        if (GGEventManager.Instance.CollectCurrencyPickup(m_prefabName))
        {
            DestroyDrawnObject();
        }
    }

    public void DestroyDrawnObject()
    {
        if (Cell != null)
        {
            Singleton<Board>.Instance.Remove(this);
            LevelUtils.Stats.ObjectsDestroyed++;
        }
        // The engine destroys at the frame's end; a dragon leaves the level's dragons at once.
        Monster.Monsters.Remove(GetComponent<Monster>());
        Destroy(gameObject);
        UpdateGoals(this, false);
    }

    public void DestroyDrawnObject_UI_Icon()
    {
        Destroy(gameObject);
    }

    /// <summary>The scene's objects go with it; no list of them is kept here.</summary>
    public static void SceneChangeCleanup()
    {
    }
}
