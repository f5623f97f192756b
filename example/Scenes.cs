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
            handler.CampLevelMarker = handler.Location_Home.m_unlockedObj;
        });
        hud.ezraHud.genericBubble.gameObject.SetActive(false);
        hud.CampLevelArrow.SetActive(false);
        hud.ModalEditCamp.ProfilePics = Enumerable.Range(0, 10).Select(i => Build<Component_NGUI_CampProfilePic>(hud.ModalEditCamp.transform)).ToArray();
        hud.ModalEditCamp.gameObject.SetActive(false);
        // The map's gem bar.
        Build<Component_CurrencyBar>(hud.transform, "Bar_Premium");
        hud.CRMCodeRedeemPopup.m_transitioner = hud.CRMCodeRedeemPopup.gameObject.AddComponent<Component_NGUI_UITransition>();
        hud.CRMCodeRedeemPopup.gameObject.SetActive(false);
        foreach (Component dialog in new Component[] { hud.CloudSaveFoundDialog, hud.CloudSaveUploadChoiceDialog, hud.CloudSaveSettings, hud.Modal_RateApp, hud.LevelInfoPanelScript, hud.CompetitionEnterModal, hud.CompetitionLeaderboardModal })
        {
            dialog.gameObject.SetActive(false);
        }
        BuildSettingsDialogs();

        WorldMapManager map = Build<WorldMapManager>(null, null, manager =>
        {
            manager.levelContainer = levelContainer;
            manager.friendNodePrefab = Build<Component_NGUI_FriendNode>(prefabs, null, node => node.framePrefab = Build<Component_NGUI_CampProfilePic>(prefabs, null, pic => pic.gameObject.AddComponent<UISprite>()).gameObject).gameObject;
            manager.campZomblinTowers = BuildTowers("camp");
            manager.chestZomblinTowers = BuildTowers("levelrewards");
            manager.starZomblinTowers = BuildTowers("star");
            manager.kalaZomblinTowers = BuildTowers("kala");
            manager.levelLootChest = Build<Component_LevelLootChest_InWorld>(manager.transform, "LevelLootChest", c => c.gameObject.AddComponent<SpriteRenderer>());
            // The map's bounds lie behind the nodes and towers (higher z), so a tap finds those first.
            manager.transform.position = new Vector3(index - 1f, 0f, 1f);
            manager.boundsCollider = manager.gameObject.AddComponent<BoxCollider2D>();
            manager.boundsCollider.size = new Vector2(index * 2f + 10f, 20f);
        });
        map.kalasShip.AddComponent<WorldMap_PlaceZ>();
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
        InLevel_UIEventHandler hud = Build<InLevel_UIEventHandler>(null, null, handler =>
        {
            Wire(handler.gameObject.AddComponent<Component_ObjectInfoBar>(), 0);
            // The HUD's three goal buttons (empty, full, new label) and their progress popups.
            handler.GoalButtons_Empty = Objects(3);
            handler.GoalButtons_Full = Objects(3);
            handler.GoalStarNewLabels = Objects(3);
            handler.GoalProgressPopups = Enumerable.Range(0, 3).Select(i => Build<Component_NGUI_GoalProgressPopup>(handler.transform, null, p => p.gameObject.AddComponent<UIWidget>())).ToArray();
            handler.BoostArrows = Objects(1);
        });
        // The two menus show and hide themselves (their transition sits on their own object).
        hud.Modal_DragonBook.m_transitioner = hud.Modal_DragonBook.gameObject.AddComponent<Component_NGUI_UITransition>();
        hud.DiscoveryMenu.m_transitioner = hud.DiscoveryMenu.gameObject.AddComponent<Component_NGUI_UITransition>();
        hud.Modal_DragonBook.gameObject.SetActive(false);
        hud.DiscoveryMenu.gameObject.SetActive(false);
        hud.EditCampProfile.ProfilePics = Enumerable.Range(0, 10).Select(i => Build<Component_NGUI_CampProfilePic>(hud.EditCampProfile.transform)).ToArray();
        hud.EditCampProfile.gameObject.SetActive(false);
        hud.FriendHub.gameObject.SetActive(false);
        hud.FriendHub.InboxTab.gameObject.SetActive(false);
        hud.FriendHub.FindFriendsTab.gameObject.SetActive(false);
        hud.EventTimedOfferButton.AddComponent<UILabel>();
        // The panels and dialogs the HUD opens start hidden, as in the scene.
        Wire(hud.FogGoals_PremiumLand_InfoPanel.AddComponent<Component_NGUI_PremiumLand>(), 1);
        foreach (GameObject part in new[] { hud.UberShop.gameObject, hud.ToWinPanel.gameObject, hud.ModalBuyTime.gameObject, hud.ModalChallengeExit.gameObject,
            hud.ChallengeVictory.gameObject, hud.Component_NGUI_ModalChallengeIntro.gameObject, hud.BringHomeMenu_Container.gameObject, hud.Modal_BoosterShop.gameObject,
            hud.Universal_Goals_InfoPanel, hud.FogGoals_InfoPanel, hud.FogGoals_PremiumLand_InfoPanel, hud.TimeUpBanner, hud.Headline_LevelCompleteBanner, hud.Headline_Defeat, hud.LiveEventModal.gameObject,
            hud.CompetitionEnterModal.gameObject, hud.CompetitionLeaderboardModal.gameObject })
        {
            part.SetActive(false);
        }
    }

    // The settings dialogs (battery, child mode) and the gem button child mode locks. Each dialog is built
    // hidden, shown and hidden by the transition on its own object; the entry dialog opens the code dialog.
    static void BuildSettingsDialogs()
    {
        GameObject dialogs = new GameObject("Dialogs");
        dialogs.SetActive(false);
        Build<Component_NGUI_PremiumPurchaseButton>(dialogs.transform);
        Modal_ChildModeToggle code = Dialog<Modal_ChildModeToggle>(dialogs.transform);
        Dialog<Modal_ChildModeEntry>(dialogs.transform).m_childModeToggleTransitioner = code.m_transitioner;
        Dialog<Modal_Battery>(dialogs.transform);
        dialogs.SetActive(true);
    }

    static T Dialog<T>(Transform parent) where T : Component
    {
        T dialog = Build<T>(parent, null, d => typeof(T).GetField("m_transitioner").SetValue(d, d.gameObject.AddComponent<Component_NGUI_UITransition>()));
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    static GameObject[] Objects(int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject("Item" + i)).ToArray();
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
            if (current != null || depth >= k_maxWiringDepth)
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
                    : NewComponent(Child(component, field.Name), type, field.Name.EndsWith("Prefab") ? -1 : depth));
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
        // A prefab is wired in full under an inactive holder, as an asset: only its clones live.
        holder.SetActive(!name.EndsWith("Prefab"));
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
