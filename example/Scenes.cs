// The host's part of Unity: the scenes' objects. A scene is its root behaviours; their public fields of
// component and GameObject type get fresh objects, as a scene's wiring would; level-driven pieces (one
// WorldMapLocation per level, the zomblin towers of each type) come from the level data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Components;

public static class Scenes
{
    const int k_maxWiringDepth = 3;

    public static void Register()
    {
        EngineHost.RegisterScene("Scene_Start", BuildStart);
        EngineHost.RegisterScene("Scene_WorldMap", BuildWorldMap);
        EngineHost.RegisterScene("Scene_WorldMap_v2", BuildWorldMap);
        EngineHost.RegisterScene("Scene_Level", BuildLevel);
        EngineHost.RegisterScene("Scene_Camp", BuildCamp);
    }

    // The first scene: Game (kept across scenes, as the game's root object) and the loading screen.
    static void BuildStart()
    {
        Game game = Build<Game>(null);
        Build<GameLoader>(game.transform);
        UnityEngine.Object.DontDestroyOnLoad(game.gameObject);
    }

    static void BuildWorldMap()
    {
        BuildCamera();
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        GameObject levelContainer = new GameObject("Levels");
        Dictionary<string, WorldMapLocation> locations = new Dictionary<string, WorldMapLocation>();
        int index = 0;
        foreach (LevelData level in LevelDataManager.LevelData.Values.Where(l => l.IsOnWorldMap))
        {
            WorldMapLocation location = Build<WorldMapLocation>(levelContainer.transform, level.LevelID);
            location.m_levelID = level.LevelID;
            location.m_challengeLevelID = level.ChallengeLevelID;
            location.transform.position = new Vector3(index * 2f, (index % 2) * 1.5f, 0f);
            location.gameObject.AddComponent<BoxCollider2D>();
            locations[level.LevelID] = location;
            index++;
        }

        WorldMap_UIEventHandler hud = Build<WorldMap_UIEventHandler>(null, null, handler =>
        {
            handler.Location_Home = locations.Values.First(l => l.IsCamp);
            handler.EzrasLevel = locations.Values.First();
        });

        Build<WorldMapManager>(null, null, manager =>
        {
            manager.levelContainer = levelContainer;
            manager.friendNodePrefab = Build<Component_NGUI_FriendNode>(prefabs).gameObject;
            manager.campZomblinTowers = BuildTowers("camp");
            manager.chestZomblinTowers = BuildTowers("levelrewards");
            manager.starZomblinTowers = BuildTowers("star");
            manager.kalaZomblinTowers = BuildTowers("kala");
            manager.boundsCollider = manager.gameObject.AddComponent<BoxCollider2D>();
            manager.boundsCollider.size = new Vector2(index * 2f + 10f, 20f);
        });
    }

    // One tower per level that destroys a tower of this type, each tappable through its collider.
    static Component_ZomblinTower[] BuildTowers(string type)
    {
        int count = Math.Max(1, LevelDataManager.LevelData.Values.Count(l => l.HasZomblinTower && l.ZomblinTowerID == type));
        Component_ZomblinTower[] towers = new Component_ZomblinTower[count];
        for (int i = 0; i < count; i++)
        {
            towers[i] = Build<Component_ZomblinTower>(null, "Tower_" + type + "_" + i, tower => tower.type = type);
            towers[i].transform.position = new Vector3(i * 2f, -5f - 2f * Array.IndexOf(new[] { "camp", "levelrewards", "star", "kala" }, type), 0f);
            towers[i].gameObject.AddComponent<BoxCollider2D>();
        }
        return towers;
    }

    static void BuildLevel()
    {
        BuildCamera();
        Build<Board>(null);
        Build<InLevel_UIEventHandler>(null);
    }

    static void BuildCamp()
    {
        BuildCamera();
        Build<GGCamp>(null);
    }

    static void BuildCamera()
    {
        Camera camera = Build<Camera>(null, "MainCamera");
        camera.orthographicSize = 5f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Build<CameraManager>(camera.transform);
    }

    // Adds T on a new object and wires its public fields; setup runs before the wiring fills what it left empty.
    public static T Build<T>(Transform parent, string name = null, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name ?? typeof(T).Name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        T component = go.AddComponent<T>();
        if (setup != null)
        {
            setup(component);
        }
        Wire(component, 0);
        return component;
    }

    static void Wire(Component component, int depth)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            UnityEngine.Object current = field.GetValue(component) as UnityEngine.Object;
            if (current != null || field.IsInitOnly || depth >= k_maxWiringDepth)
            {
                continue;
            }
            if (type == typeof(GameObject))
            {
                field.SetValue(component, Child(component, field.Name));
            }
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly != typeof(Scenes).Assembly)
            {
                field.SetValue(component, IsSingleton(type) && UnityEngine.Object.FindObjectOfType(type) != null
                    ? UnityEngine.Object.FindObjectOfType(type)
                    : NewComponent(Child(component, field.Name), type, depth));
            }
        }
    }

    static Component NewComponent(GameObject go, Type type, int depth)
    {
        Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
        Wire(component, depth + 1);
        return component;
    }

    // Each wired part hangs under an object of its own, so a handler that hides a part's parent hides only that.
    static GameObject Child(Component owner, string name)
    {
        GameObject holder = new GameObject(name + "Holder");
        holder.transform.SetParent(owner.transform);
        GameObject go = new GameObject(name);
        go.transform.SetParent(holder.transform);
        return go;
    }

    static bool IsSingleton(Type type)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                return true;
            }
        }
        return false;
    }
}
