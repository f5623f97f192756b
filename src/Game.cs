using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BrataRen.MergeDragons;
using GramFramework;
using BrataRen.Framework.Core;
using BrataRen.Framework.Core.App;
using BrataRen.Framework.Services.GameBackend.Common;
using BrataRen.Framework.Services.GameBackend;
using I2.Loc;
using Object = UnityEngine.Object;
using BrataRen.MergeDragons.RpcResponseWrappers;
using BrataRen.MergeDragons.Server;
using BrataRen.MergeDragons.automator;


public class Game : MonoBehaviour
{
    public static bool PausedByPlayer = false;

    [Header("General")]
    public static Game Instance;
    public static GameStateID GameState;
    public static bool IsChangingScenes = false;
    public static bool IsShuttingDown;
    public SceneID m_currentScene;
    public SceneID m_previousScene;
    string m_nextLevelID = string.Empty;
    public string GamePreviouslyExitedOnLevelID = string.Empty;
    public string m_mostRecentHomeID = string.Empty;
    public string m_levelIDJustCompletedForFirstTime = string.Empty;
    public string m_levelJustWon = string.Empty;
    public string m_mostRecentLevelID = string.Empty;
    public bool m_gameDataLoaded = false;
    public bool m_gameDataStartedLoading = false;
    public float m_loadProgress = 0f;
    public const float k_loadProgressInc = 1f/26;

    [HideInInspector]
    public bool DeleteCurrentLevel;

    [Header("Level")]
    public Level CurrentLevel;

    //	new code to determine whether all the modals on the map are closed
    public static int NumModalsShowingOnWorldMap = 0;

    public static int NumAndroidBackButtonHandlersShowing = 0;

    [Header("GameSparks / UGS")]
    public static bool ChildModeOn = false;

    public static bool TapConfirmSettingOn = false;

    public static bool TutorialOn = true;
    public static bool CampAutonomyOn = true;
    public static bool CampAllowChainReactions = true;

    public UnityEngine.Camera   UIVFX_Camera;
    public GGCloudSaveManager CloudSaveManager = null;
    public GGNotifications      Notifications;
    public DailyQuestManager    DailyQuestManager;

    public GGPlayer player = new GGPlayer();

    public bool ShowingObjectInfoBar = true;

    bool hasShownUpdateMessage = false;

    public static bool CampMergeRequiresOverlapToInitiate;

    public const float k_chanceForBonusPointsOnMatch = 5 / 100f;
    public const float k_chanceIncreasePerChainDepth = 25 / 100f;

    public const float k_additionalMultiplierPerChainDepthForCreationPoints = 0.8f;

    private const int k_numLevelUnlocksBeforeRatingPrompt = 24;
    private const int k_numLevelUnlocksBeforeNotificationsPrompt_1 = 25;
    private const int k_numLevelUnlocksBeforeNotificationsPrompt_2 = 40;

    public bool NotificationPermissionPromptShown_1 = false;
    public bool NotificationPermissionPromptShown_2 = false;

    public bool ScrollLock_SavedState = true;    // a preference

    public delegate void Delegate_VoidNoParams();

    public static bool InLevelOrHome
    {
        get { return InAHomeArea || InAwayLevel; }
    }

    public static bool InAwayLevel
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.Data.IsALevel; }
    }

    public static bool InAHomeArea
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.Data.IsAHomeArea; }
    }

    public static bool InAnEventArea
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.Data.IsEventLevel; }
    }

    public static bool InAnEventArea_Type1_ResourceCollection
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.Data.IsEventLevel_Type1_ResourceCollection; }
    }

    public static bool InAnEventArea_Type2_ScorePuzzle
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.Data.IsEventLevel_Type2_ScorePuzzle; }
    }

    public static bool InAChallengeArea
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.Data.IsChallenge; }
    }

    public static bool InWorld
    {
        get { return GameState == GameStateID.WorldMap; }
    }

    public static bool ShouldSaveInLevel
    {
        get
        {
            return (Game.InAwayLevel && !Game.Instance.CurrentLevel.RewardsSavedToFile);
        }
    }

    public static bool IsModalShowingInLevel
    {
        get { return Instance.CurrentLevel != null && Instance.CurrentLevel.ActivePausers.Count > 0; }
    }
    
    public static bool WorldMapV2
    {
        get
        {
            return MergeDragonsAppConfig.PEPPE_ENABLED;
        }
    }

    public bool ScrollLockActive
    {
        // lock if player has setting on, or if in event level
        get { return ScrollLock_SavedState || InAnEventArea_Type2_ScorePuzzle; }
        set { ScrollLock_SavedState = value; }
    }

    //
    void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 60;

        Helpshift.HelpshiftSdk.getInstance().install();

        initializeGramServices();

        //	ISSUE: starting app again after a force quit ....the application was reloading directly to a camp or map...
        //	FIX: with the way managedobject Save Directory was being made jn GGSaveDirectory on first reload of the game, rather than continue
        //	the same Save Directory, it kept making a new Directory on reload. Should be fixed now.
        GGSaveDirectory.FixPersistedSaveDirectoryFullPaths();

        //save
        Notifications = new GGNotifications();
        Notifications.ClearAllNotifications();
        Notifications.OnLaunch();

        GGSaveLoad.localManager = new GGLocalSaveManager(GGSaveDirectory.current);
        GGSaveLoad.cloudManager = new GGCloudSaveManager();
        CloudSaveManager = GGSaveLoad.cloudManager;
        CloudSaveManager.Initialize(() => 
        {
            if(m_currentScene == SceneID.Scene_WorldMap)
            {
                Singleton<HUD_Button_CloudSettings>.Instance.RefreshVisualState();
            }

            UpdateRemoteApplicationSettings();

            if(CloudSaveManager.isReady)
            {
                GGServices.GetTimerService().UpdateRemoteTime();

                if(m_gameDataLoaded && !CloudSaveManager.isSyncing)
                {
                    GGSaveLoad.CloudSavePending(null);
                }

                if(Game.InWorld && Singleton<WorldMap_UIEventHandler>.Exists)
                {
                    Singleton<WorldMap_UIEventHandler>.Instance.UpdateEventButton();
                }
                else if(Game.InAHomeArea && Singleton<InLevel_UIEventHandler>.Exists)
                {
                    Singleton<InLevel_UIEventHandler>.Instance.UpdateEventButton();
                }
            }
        });
    }

    void UpdateRemoteApplicationSettings()
    {
        GGServices.GetGameBackendService().GetModule<CommonGBSModule>().GetApplicationSettings("mergedragonsa", OnUpdateRemoteApplicationSettingsSuccess, OnUpdateRemoteApplicationSettingsError);
    }

    void OnUpdateRemoteApplicationSettingsSuccess(RemoteAppSettings settings)
    {
        GGServices.GetDB().SetString("liveAppVersion", settings.CurrentVersion, false);
        GGServices.GetDB().SetBool(SaveData_Settings.k_key_AppVersionForceUpdate, settings.ForceUpdate, false);
    }

    void OnUpdateRemoteApplicationSettingsError (GameBackendServiceException exception)
    {
        Debug.LogError ("--------------------->>> Game.UpdateCurrentVersion.Error " + exception);
    }

    bool LiveAppVersionIsGreaterThanCurrentVersion()
    {
        bool mustUpdate = GGServices.GetDB().GetBool(SaveData_Settings.k_key_AppVersionForceUpdate, false);
        
        if (mustUpdate)
        {
            string liveVersion = GGServices.GetDB().GetString("liveAppVersion", GGApp.AppVersion);
            int comparison = GGUtils.CompareAppVersions(liveVersion, GGApp.AppVersion);
            return comparison > 0;
        }
        return false;
    }
    
    void OnUpdatePressed()
    {
        GGUtils.OpenMergeDragonsStorePage();
    }

    void initializeGramServices()
    {
        GGServices.Init();
        GGIAPStoreHelper.Init();

        #if NO_GPGS
        Debug.Log("[BRATAREN] Built with define symbol: NO_GPGS");
        #endif
    }
    public void ReloadFromSave()
    {
        TomeTip.ResetAllProgress();
        SaveData_PlayerData saveData_PlayerData = GGSaveLoad.LoadPlayerData();
        if (saveData_PlayerData != null)
        {
            saveData_PlayerData.InitGameWithLoadedPlayerData();
        }
        else
        {
            Currencies.SetNewGameData();
        }
        SaveData_OwnedMonsters saveData_OwnedMonsters = GGSaveLoad.LoadMonsters();
        if (saveData_OwnedMonsters != null)
        {
            OwnedMonsterManager.Init(saveData_OwnedMonsters);
        }
        SaveData_Tutorial saveData_Tutorial = GGSaveLoad.LoadTutorial();
        if (saveData_Tutorial != null)
        {
            TomeTip.InitFromSaveData(saveData_Tutorial);
        }
        SaveData_ObjectDefState saveData_ObjectDefState = GGSaveLoad.LoadObjectStates();
        if (saveData_ObjectDefState != null)
        {
            saveData_ObjectDefState.InitObjectDefStateFromSaveData();
        }
        SaveData_InnerMetrics saveData_InnerMetrics = GGSaveLoad.LoadMetrics();
        InnerMetrics.Init(saveData_InnerMetrics);
        SaveData_Settings saveData_Settings = GGSaveLoad.LoadSettings();
        if (saveData_Settings != null)
        {
            saveData_Settings.InitSettingsFromSaveData();
        }
        Component_NGUI_TimedShopMenu.smartTimedShopIds = new List<TimedShopMenu_ItemDefinition>();
        if (saveData_PlayerData != null && saveData_PlayerData.m_dailyQuestData != null)
        {
            DailyQuestManager = new DailyQuestManager(new ExcelTextDatabase("_Data_DailyQuests"), saveData_PlayerData.m_dailyQuestData);
        }
        else
        {
            DailyQuestManager = new DailyQuestManager(new ExcelTextDatabase("_Data_DailyQuests"));
        }
        LevelDataManager.ReloadFromSave();
        GoalManager.LoadGoals();
        WorldMapManager.Init();
        Singleton<WorldMap_UIEventHandler>.Instance.UpdateUI();
        Request_LoadWorldMap(false);
    }

    // Use this for initialization
    void Start()
    {
        UniRate.Instance.OnUniRateFaild += Event_UniRateFailDetected;
    }

    // Update is called once per frame
    void Update()
    {
        if(!m_gameDataStartedLoading)
        {
            m_gameDataStartedLoading = true;
            StartCoroutine(Coroutine_LoadGameData());
        }

        if(!m_gameDataLoaded) return;

        if( GameState == GameStateID.LoadingLevel )
        {
            Update_FinishLevelLoad();
        }
        else if( GameState == GameStateID.LoadingWorldMap )
        {
            Update_FinishLoadingWorldMap();
        }
        else if( GameState == GameStateID.LoadingFriendCamp )
        {
            Update_FinishLoadingFriendCamp();
        }
        else if(GameState == GameStateID.InLevel)
        {
            CurrentLevel.Update();
        }

        Update_AndroidBackButtonPress();
    }

    void Update_AndroidBackButtonPress()
    {
        if(GameState == GameStateID.InLevel || GameState == GameStateID.WorldMap || GameState == GameStateID.InFriendCamp)
        {
            if(AndroidBackButtonOrESCPressed())
            {
                AndroidBackPathItem.AndroidBackButtonPressed();
            }
        }
    }

    IEnumerator Coroutine_LoadGameData()
    {
        GameLoader.Instance.ShowSplashAndProgressBar();
        LoadScript.IncLoadProgress(LoadScriptID.ABTest);
        if(GGServices.GetABTestService().IsABTestLoading())
        {
            while(!GGServices.GetABTestService().IsABTestLoaded())
            {
                yield return null;
            }
        }

        bool done = false;
        int scriptNumber = 1;

        while(done == false)
        {   
            done = InitializeNextScript(ref scriptNumber);
            yield return null;
            if(done) break;
        }

        Billing.Initialize();
        LoadScript.IncLoadProgress(LoadScriptID.Billing);

        yield return null;

        SaveData_PlayerData saveData_PlayerData = GGSaveLoad.LoadPlayerData();
        if (saveData_PlayerData != null)
        {
            saveData_PlayerData.InitGameWithLoadedPlayerData();
        }
        else
        {
            Currencies.SetNewGameData();
        }

        LoadScript.IncLoadProgress(LoadScriptID.LoadPlayerData);

        yield return null;

        SaveData_OwnedMonsters saveData_OwnedMonsters = GGSaveLoad.LoadMonsters();
        if (saveData_OwnedMonsters != null)
        {
            OwnedMonsterManager.Init(saveData_OwnedMonsters);
        }

        LoadScript.IncLoadProgress(LoadScriptID.LoadAllOwnedMonsters);

        yield return null;

        SaveData_Tutorial saveData_Tutorial = GGSaveLoad.LoadTutorial();
        if (saveData_Tutorial != null)
        {
            TomeTip.InitFromSaveData(saveData_Tutorial);
        }

        LoadScript.IncLoadProgress(LoadScriptID.LoadTutorial);

        yield return null;

        SaveData_ObjectDefState saveData_ObjectDefState = GGSaveLoad.LoadObjectStates();
        if (saveData_ObjectDefState != null)
        {
            saveData_ObjectDefState.InitObjectDefStateFromSaveData();
        }

        LoadScript.IncLoadProgress(LoadScriptID.LoadObjectDefState);

        yield return null;

        SaveData_InnerMetrics saveData_InnerMetrics = GGSaveLoad.LoadMetrics();
        InnerMetrics.Init(saveData_InnerMetrics);

        LoadScript.IncLoadProgress(LoadScriptID.LoadInnerMetrics);

        yield return null;

        SaveData_Settings saveData_Settings = GGSaveLoad.LoadSettings();
        if (saveData_Settings != null)
        {
            saveData_Settings.InitSettingsFromSaveData();
        }

        LoadScript.IncLoadProgress(LoadScriptID.LoadSettings);

        yield return null;

        // daily quests
        if (saveData_PlayerData!=null && saveData_PlayerData.m_dailyQuestData != null)
        {
            DailyQuestManager = new DailyQuestManager(new ExcelTextDatabase("_Data_DailyQuests"), saveData_PlayerData.m_dailyQuestData);
        }
        else
        {
            DailyQuestManager = new DailyQuestManager(new ExcelTextDatabase("_Data_DailyQuests"));
        }
        
        WorldMapManager.Init();

        LoadScript.IncLoadProgress(LoadScriptID.Events);

        Singleton<GGEventManager>.Instance.Init();

        while(!Singleton<GGEventManager>.Instance.IsEventLoaded())
        {
            yield return null;
        }

        LoadScript.CleanUpAfterLoad();
        MatchObjectDefinition.CleanUpAfterLoad();
        m_gameDataLoaded = true;
        BrataRen.MergeDragons.AdjustEvents.OnLaunch();

        if(CloudSaveManager.isReady && !CloudSaveManager.isSyncing)
        {
            GGSaveLoad.CloudSavePending(null);
        }

        GGServices.GetCRMService().RedeemGift(
            ()=>
            {
            },
            ()=>
            {
            } );
    }

    // Add loadable scripts needing to register stuff in this method.
    // scriptCount goes in increments of 1, starting with 1.
    bool InitializeNextScript(ref int scriptCount)
    {
        DataLoadStateID loadState = DataLoadStateID.AllDataLoaded;
        const float singleStep = 1f;
        float progressI_Delta = singleStep;

        if (scriptCount == 1)
        {
            GameLoader.Instance.TryShowDebugLoadText("Globals");
            Globals.Init();
            LoadScript.IncLoadProgress(LoadScriptID.Globals, progressI_Delta);
        }
        else if (scriptCount == 2)
        {
            GameLoader.Instance.TryShowDebugLoadText("Tome Tips");
            TomeTip.LoadTips(ref loadState, ref progressI_Delta);
            LoadScript.IncLoadProgress(LoadScriptID.TomeTips, progressI_Delta);
        }
        else if (scriptCount == 3)
        {
            GameLoader.Instance.TryShowDebugLoadText("Land Tileset");
            TilesetManager.Instance.GetTileset("Land");
            LoadScript.IncLoadProgress(LoadScriptID.PrimeTilesets, progressI_Delta);
        }
        else if (scriptCount == 4)
        {
            GameLoader.Instance.TryShowDebugLoadText("Currencies");
            Currencies.Init();
            LoadScript.IncLoadProgress(LoadScriptID.Currencies, progressI_Delta);
        }
        else if (scriptCount == 5)
        {
            GameLoader.Instance.TryShowDebugLoadText("Loot Tables");
            LootTable.LoadLootTables();
            LootListDefinition.LoadPredefinedBundles();
            LoadScript.IncLoadProgress(LoadScriptID.LootTables, progressI_Delta);
        }
        else if (scriptCount == 6)
        {
            GameLoader.Instance.TryShowDebugLoadText("Match Recipes");
            MatchRecipe.LoadRecipes();
            LoadScript.IncLoadProgress(LoadScriptID.MatchRecipes, progressI_Delta);
        }
        else if (scriptCount == 7)
        {
            GameLoader.Instance.TryShowDebugLoadText("Object Definitions");
            MatchObjectDefinition.LoadMatchObjectDefs(ref loadState, ref progressI_Delta);
            LoadScript.IncLoadProgress(LoadScriptID.MatchObjectDefinitions, progressI_Delta);
        }
        else if (scriptCount == 8)
        {
            GameLoader.Instance.TryShowDebugLoadText("Projectiles");
            ProjectileDefinition.LoadProjectileDefinitions();
            LoadScript.IncLoadProgress(LoadScriptID.ProjectileDefinitions, progressI_Delta);
        }
        else if (scriptCount == 9)
        {
            GameLoader.Instance.TryShowDebugLoadText("Dragon Definitions");
            MonsterDefinition.LoadMonsterDefs();
            LoadScript.IncLoadProgress(LoadScriptID.MonsterDefinitions, progressI_Delta);
        }
        else if (scriptCount == 10)
        {
            GameLoader.Instance.TryShowDebugLoadText("Enemy Definitions");
            EnemyDefinition.LoadEnemyDefs();
            LoadScript.IncLoadProgress(LoadScriptID.EnemyDefinitions, progressI_Delta);
        }
        else if (scriptCount == 11)
        {
            GameLoader.Instance.TryShowDebugLoadText("Enemy Scenarios");
            EnemyScenarioDefinition.LoadEnemyScenarioDefs();
            LoadScript.IncLoadProgress(LoadScriptID.EnemyScenarioDefinitions, progressI_Delta);
        }
        else if (scriptCount == 12)
        {
            GameLoader.Instance.TryShowDebugLoadText("Level Data");
            LevelDataManager.LoadLevelData();
            LoadScript.IncLoadProgress(LoadScriptID.LevelData, progressI_Delta);
        }
        else if (scriptCount == 13)
        {
            GameLoader.Instance.TryShowDebugLoadText("Build Menu Data");
            BuildMenu_ItemDefinition.Init_LoadDefinitions();
            LoadScript.IncLoadProgress(LoadScriptID.BuildMenu_ItemDefinitions, progressI_Delta);
        }
        else if (scriptCount == 14)
        {
            GameLoader.Instance.TryShowDebugLoadText("Shop Menu Data");
            ShopMenu_ItemDefinition.Init_LoadDefinitions();
            LoadScript.IncLoadProgress(LoadScriptID.ShopMenu_ItemDefinitions, progressI_Delta);
        }
        else if (scriptCount == 15)
        {
            GameLoader.Instance.TryShowDebugLoadText("Goals");
            GoalManager.LoadGoals();
            LoadScript.IncLoadProgress(LoadScriptID.Goals, progressI_Delta);
        }
        else if (scriptCount == 16)
        {
            GameLoader.Instance.TryShowDebugLoadText("Shouts");
            Shouts.LoadShouts();
            LoadScript.IncLoadProgress(LoadScriptID.Shouts, progressI_Delta);
        }
        else if (scriptCount == 17)
        {
            GameLoader.Instance.TryShowDebugLoadText("Egg Nest Chest Map");
            EggNestChestMap.Load();
            LoadScript.IncLoadProgress(LoadScriptID.MatchRecipeCleanup, progressI_Delta);
        }
        else if (scriptCount == 18)
        {
            GameLoader.Instance.TryShowDebugLoadText("Retention Chests");
            DailyChestDefinition.LoadDailyChestDefinitions();
            LoadScript.IncLoadProgress(LoadScriptID.RetentionChests, progressI_Delta);
        }
        else if (scriptCount == 19)
        {
            GameLoader.Instance.TryShowDebugLoadText("Match Recipe Cleanup");
            MatchRecipe.CleanUp();
            LoadScript.IncLoadProgress(LoadScriptID.MatchRecipeCleanup, progressI_Delta);
        }
        else if (scriptCount == 20)
        {
            GameLoader.Instance.TryShowDebugLoadText("Timed Shop Menu Data");
            TimedShopMenu_ItemDefinition.Init_LoadDefinitions();
            LoadScript.IncLoadProgress(LoadScriptID.ShopMenu_ItemDefinitions, progressI_Delta);
        }
        else if (scriptCount == 21)
        {
            GameLoader.Instance.TryShowDebugLoadText("Sleeping Time Data");
            SleepingTimeData.LoadData();
            LoadScript.IncLoadProgress(LoadScriptID.SleepingTimeData, progressI_Delta);
        }
        else if (scriptCount == 22)
        {
            GameLoader.Instance.TryShowDebugLoadText("CinematicsData");
            CinematicsData.LoadData();
            LoadScript.IncLoadProgress(LoadScriptID.CinematicsData, progressI_Delta);
        }
        else
        {
            GameLoader.Instance.TryShowDebugLoadText("ALL SCRIPTS INITIALIZED");
            return true;
        }


        if (loadState == DataLoadStateID.AllDataLoaded)
        {
            scriptCount++;
        }

        return false;
    }

    public void LoadLevel( string levelID )
    {
        PreSceneChange();
        GoalManager.DisableGoalProgression();
        //load the level itself
        GameState = GameStateID.LoadingLevel;

        Globals.LogUnityMessage("Load Level from XML Started: " + levelID);
        string textToLoad = LevelDataManager.LevelData[ levelID ].IsAHomeArea ? ScriptLocalization.Script.Load_EnteringCamp : ScriptLocalization.Script.Load_EnteringLevel;
        LoadUnityScene(SceneID.Scene_Level, textToLoad);

        m_nextLevelID = levelID;
    }

    //publically callable method to load world map 
    public void Request_LoadWorldMap()
    {
        if(Instance.CurrentLevel != null)
        {
            //	if player leaves level, always end it before loading the world map
            if(Instance.CurrentLevel.Data.IsAHomeArea)
            {
                if(GGServices.GetFriendService().HasCampProfileBeenSet())
                {
                    GGUserModel player = GGServices.GetFriendService().GetMyUserModel();
                    int newHighScore = CurrentLevel.Points;
                    if(player.Score < newHighScore)
                        GGServices.GetFriendService().SetUserStats(player.DragonPower, player.StarCount, newHighScore, player.DragonsDiscovered, player.BestLevelId, () => { }, () => { });
                }
                LevelUtils.EndLevel(Instance.CurrentLevel, EnumLevelEndStatus.CAMP);
            }
            else if(Instance.CurrentLevel.State == LevelStateID.Playing)
                LevelUtils.EndLevel(Instance.CurrentLevel, EnumLevelEndStatus.LEAVE);
        }
        Request_LoadWorldMap(true);
    }

    public void Request_LoadWorldMap(bool saveState)
    {
        PreSceneChange(saveState);
        GameState = GameStateID.LoadingWorldMap;

        LoadUnityScene(SceneID.Scene_WorldMap, ScriptLocalization.Script.Load_FlyingToWorldMap);
    }

    public void LoadFriendCamp(GGUserModel i_user, GGFriendCamp i_campData)
    {
        PreSceneChange();
        GameState = GameStateID.LoadingFriendCamp;

        m_currentScene = SceneID.SCENE_SWITCH;
        ShowScreenTransition(ScriptLocalization.Script.Load_EnteringCamp );

        SceneExitCleanup();

        StartCoroutine(LoadScene("Scene_Camp", () => {
            Object.FindObjectOfType<GGCamp>().LoadCamp(i_user, i_campData);
            IsChangingScenes = false;
        }));
    }

    IEnumerator LoadScene(string name, System.Action onLoad)
    {
        SceneManager.LoadScene(name);
        yield return null;
        onLoad();
    }

    // OPTIONALLY go to camp if it's unlocked, or to the world map otherwise
    public void Request_LoadHome( bool fallbackToWorld = false )
    {
        if( m_mostRecentHomeID == string.Empty )
        {
            if( fallbackToWorld )
            {
                Debug.Log("Cannot load camp, defaulting to world map");
                Request_LoadWorldMap();
            }
            else GuiManager.ErrorMessage( "Requested to load recent Home level, but m_mostRecentHomeID is an empty string." );
            return;
        }
        LoadLevel( m_mostRecentHomeID );
    }

    public bool IsCampUnlocked()
    {
        return m_mostRecentHomeID != string.Empty;
    }

	/////////////////////////////////////////////////////////////////////////
	//																	   //
	//             PRIVATE METHODS TO CALL BEFORE A MAJOR CHANGE           //
	//                        (A CHANGE IN LEVEL)                          //
	//                                                                     //
	/////////////////////////////////////////////////////////////////////////
	private void PreSceneChange()
	{
	    PreSceneChange(true);
	}

	void PreSceneChange(bool saveState)
	{
        IsChangingScenes = true;

        if(saveState)
            SaveCurrentSceneAndPlayerData(true);
	}

    void SaveCurrentSceneAndPlayerData(bool syncRemote)
    {
        if(SaveLoad.SAVE_DISABLED || m_currentScene == SceneID.SCENE_SWITCH)
            return;

        if(m_currentScene == SceneID.Scene_Level)
            TrySaveLevel_OrResetCompletedLevel();
        else if(m_currentScene == SceneID.Scene_WorldMap)
            GGSaveLoad.SaveWorldMap(WorldMapManager.GetSaveDataObject());
        else
            GGSaveLoad.SaveEssentials();
    }

    void ShowScreenTransition(string loadingText)
    {
        if(Singleton<WorldMap_UIEventHandler>.Exists)
        {
            Singleton<WorldMap_UIEventHandler>.Instance.LoadTransitionScreen.SetActive(true);
            Singleton<WorldMap_UIEventHandler>.Instance.LoadTransitionLabel.text = loadingText;
        }
        else if(Singleton<InLevel_UIEventHandler>.Exists)
        {
            Singleton<InLevel_UIEventHandler>.Instance.LoadTransitionScreen.SetActive(true);
            Singleton<InLevel_UIEventHandler>.Instance.LoadTransitionLabel.text = loadingText;
        }
    }

    void LoadUnityScene(SceneID scene, string loadText)
    {
        string sceneName = scene.ToString();

        if(scene == SceneID.Scene_WorldMap && Game.WorldMapV2)
        {
            sceneName = "Scene_WorldMap_v2";
        }

        ShowScreenTransition(loadText);

        m_previousScene = m_currentScene;
        m_currentScene = SceneID.SCENE_SWITCH;
        SceneExitCleanup();
        SceneManager.LoadScene(sceneName);
    }

    public void LevelCompleted()
    {
        if( CurrentLevel.State == LevelStateID.Complete || CurrentLevel.State == LevelStateID.Defeat )
        {
            return;
        }

        //switches players state to won :D
        CurrentLevel.SetState( LevelStateID.Complete );
    }

    public void Defeated()
    {
        if( CurrentLevel.State == LevelStateID.Complete || CurrentLevel.State == LevelStateID.Defeat )
        {
            return;
        }
        CurrentLevel.SetState( LevelStateID.Defeat );
    }

    void Update_FinishLevelLoad()
    {
        if( m_currentScene == SceneID.SCENE_SWITCH ) return;

        SceneChangeCleanup();

        Level loadedLevel = Level.Load( m_nextLevelID );
        m_mostRecentLevelID = m_nextLevelID;
        Globals.LogUnityMessage("Load Level Complete.");

        GameState = GameStateID.InLevel;

        //initialize gestures and stuff
        InputManager.allowDrag = true;

        CameraManager.Instance.zoomMin = 1f;
        CameraManager.Instance.zoomMax = InAnEventArea_Type2_ScorePuzzle ? 4.72f : 12f;
        CameraManager.Instance.LockedToHorizontal = false;
        CameraManager.Instance.isLocked = ScrollLockActive;
        CameraManager.Instance.residualDragTime = CameraManager.s_residualDragTimesPerScene[SceneID.Scene_Level];


        // Level load was successful
        if( loadedLevel != null)
        {

            GoalManager.HomeLoaded_RefreshHaveObjectGoals();
            Track.LevelLoadSuccessful( m_nextLevelID );

            Singleton<InLevel_UIEventHandler>.Instance.CurrentLevelReady();
            CurrentLevel.LoadComplete_StartPlaying();
            GoalManager.EnableGoalProgression();
            if( CurrentLevel.Data.IsAHomeArea )
            {
                m_mostRecentHomeID = CurrentLevel.Data.LevelID;
                GoalManager.HomeLoaded_RefreshHaveObjectGoals();

                GGAlarmClockManager.OnEnterHome();
                DailyQuestManager.OnEnterCamp();
                DailyPass.CreditDailyGems();

                if(GGServices.GetFriendService().HasCampProfileBeenSet())
                {
                    GGUserModel player = GGServices.GetFriendService().GetMyUserModel();
                    int newHighScore = CurrentLevel.Points;
                    if(player.Score < newHighScore)
                        GGServices.GetFriendService().SetUserStats(player.DragonPower, player.StarCount, newHighScore, player.DragonsDiscovered, player.BestLevelId, () => { }, () => { });
                }
            }

            // [!] THIS IS IMPORTANT!
            // ALL monsters must perform their "on level loaded" code, no matter whether they're placed on board or in inventory
            Monster.LevelLoadComplete();
        }

        // Level load failed. Go home.
        else
        {
            CurrentLevel = null;

            GGAnalyticsHelper.SendLoadFailedEvent( m_nextLevelID );
            Track.ErrorLoadingLevel( m_nextLevelID );
            GuiManager.ErrorMessage("Error when loading level: " + m_nextLevelID + ". Returning to world map. If it isn't a camp level, its save will also be deleted.");

            GoalManager.EnableGoalProgression();

            Request_LoadWorldMap(false);

            if(!LevelDataManager.LevelData[m_nextLevelID].IsAHomeArea)
            {
                Level.DeleteSaveFileAndBackup( m_nextLevelID );
            }
        }
    }

    void Update_FinishLoadingFriendCamp()
    {
        GameState = GameStateID.InFriendCamp;
    }

    void SceneChangeCleanup()
    {
        if( m_previousScene == SceneID.Scene_Level )
        {
            //LEVEL RELATED STUFF
            Component_NGUI_BuildMenu.SceneChangeCleanup();
            Component_NGUI_ShopMenu.SceneChangeCleanup();
            Component_NGUI_BringHomeMenu.SceneChangeCleanup();
            Component_NGUI_TimedShopMenu.SceneChangeCleanup();
        }
        else if( m_previousScene == SceneID.Scene_WorldMap )
        {
            //WORLD MAP RELATED STUFF
        }
        Component_NGUI_PremiumCurrencyMenu.SceneChangeCleanup();
        DrawnObject.SceneChangeCleanup();
        Monster.Monster_SceneChangeCleanup();
        Enemy.Enemy_SceneChangeCleanup();
        Globals.GarbageCollect();
        ParticleManager.SceneChangeCleanup();
        Singleton<GuiManager>.Instance.SceneChangeCleanup();
        MasterObjectMover.Instance.SceneChangeCleanup();
        CriticalMassRemoval.SceneChangeCleanup();

        NumModalsShowingOnWorldMap = 0;

        LevelUtils.Stats.Reset();

        //Allow interactions by the player
        IsChangingScenes = false;
    }

    void SceneExitCleanup()
    {
        BouncingArrow.SceneExitCleanup();
    }

    void Update_FinishLoadingWorldMap()
    {
        if( m_currentScene == SceneID.SCENE_SWITCH ) return;

        CurrentLevel = null;

        SceneChangeCleanup();

        Globals.LogUnityMessage("*World Map Load Complete.*");
        GameState = GameStateID.WorldMap;

        //initialize gestures
        InputManager.allowDrag = true;

        CameraManager.Instance.zoomMin = 3f;
        CameraManager.Instance.zoomMax = 3f;
        CameraManager.Instance.LockedToHorizontal = true;
        CameraManager.Instance.isLocked = false;
        CameraManager.Instance.residualDragTime = CameraManager.s_residualDragTimesPerScene[SceneID.Scene_WorldMap];

        SaveData_Map_World worldMap = GGSaveLoad.LoadWorldMap();
        if( worldMap != null )
        {
            WorldMapManager.InitFromSaveData( worldMap );
        }

        Singleton<WorldMapManager>.Instance.OnWorldFinishedLoading();
        DailyPass.CreditDailyGems();
    }
    
    void OnLevelWasLoaded( int scene )
    {
        if(SceneManager.GetActiveScene().name == "Scene_WorldMap_v2")
        {
            m_currentScene = SceneID.Scene_WorldMap; // We have to do this because scene is just going to be 1 and Game::Camera_AndroidBackButtonEvent() will not work properly
        }
        else
        {
            m_currentScene = Globals.GetEnumValue<SceneID>( SceneManager.GetActiveScene().name );
        }

        Globals.LogUnityMessage( "Scene finished loading: " + m_currentScene + " with ID: " + scene );

        if (LiveAppVersionIsGreaterThanCurrentVersion ())
        {
            if (!hasShownUpdateMessage)
            {
                string updateMessageText = ScriptLocalization.Script.Dialog_Update_NewVersion_Text;
                string updateMessageButtonText = ScriptLocalization.Script.Dialog_Update_NewVersion_Button;
                updateMessageText = updateMessageText.Replace("{0}", ScriptLocalization.Script.Dialog_Update_NewVersion_GoogleStore);
                hasShownUpdateMessage = true;
                GuiManager.ShowModal_1Button (ScriptLocalization.Script.Dialog_Update_NewVersion_Title, updateMessageText, updateMessageButtonText, true, OnUpdatePressed);
            }
        }
    }

    void LateUpdate()
    {
        if(GameState == GameStateID.InitializingLoad 
           || GameState == GameStateID.LoadingLevel
           || GameState == GameStateID.LoadingWorldMap
           || GameState == GameStateID.LoadingFriendCamp)
        {
            return;
        }

        if(GameState == GameStateID.InLevel)
        {
            InputManager.LateUpdate_PlayingState();
        }
        else if(GameState == GameStateID.WorldMap)
        {
            InputManager.LateUpdate_WorldMap();
        }
        CameraManager.Instance.LateUpdate_Custom();
        FinalUpdates();
    }

    private void FinalUpdates()
    {
        InputManager.FinalUpdate();
    }

    public static bool IsSimulationPaused()
    {
        if( Instance.CurrentLevel != null &&
            !Instance.CurrentLevel.ShouldSimulateLevel() )
            return true;

        if( PausedByPlayer ) return true;

        return false;
    }

    #region Notification Permission

    // After enough levels complete, ask the player if they want any notifications at all turned on.
    public void TryAskForNotificationPermission()
    {
        if(Notifications.isLocalNotificationsOn)
            return;

        if(NotificationPermissionPromptShown_1 && NotificationPermissionPromptShown_2)
            return;

        string header = ScriptLocalization.Script.Notifications_AskPermission_Header;
        string body = ScriptLocalization.Script.Notifications_AskPermission_Body_1;
        string buttonYes = ScriptLocalization.Script.Notifications_AskPermission_ButtonYes;
        string buttonNo = ScriptLocalization.Script.Notifications_AskPermission_ButtonNo;

        if(LevelDataManager.GetNumLevelsWon() >= k_numLevelUnlocksBeforeNotificationsPrompt_1 && NotificationPermissionPromptShown_1 == false)
        {
            NotificationPermissionPromptShown_1 = true;

            body = ScriptLocalization.Script.Notifications_AskPermission_Body_1;
            GuiManager.ShowModal_2Button(header, body, buttonYes, buttonNo, TryAskForNotificationPermission_PreRequestDialog_CONFIRMED, TryAskForNotificationPermission_PreRequestDialog_DENIED);
        }
        else if(LevelDataManager.GetNumLevelsWon() >= k_numLevelUnlocksBeforeNotificationsPrompt_2 && NotificationPermissionPromptShown_2 == false)
        {
            NotificationPermissionPromptShown_2 = true;

            body = ScriptLocalization.Script.Notifications_AskPermission_Body_2;
            GuiManager.ShowModal_2Button(header, body, buttonYes, buttonNo, TryAskForNotificationPermission_PreRequestDialog_CONFIRMED, TryAskForNotificationPermission_PreRequestDialog_DENIED);
        }
    }

    void TryAskForNotificationPermission_PreRequestDialog_CONFIRMED()
    {
        string header = ScriptLocalization.Script.Notifications_Ask_Confirmed_Header;
        string body = ScriptLocalization.Script.Notifications_Ask_Confirmed_Body;
        string buttonOK = ScriptLocalization.Script.Button_OkayExclaim;

        GuiManager.ShowModal_1Button(header, body, buttonOK, true,TryAskForNotificationPermission_PreRequestDialog_CONFIRMED_AndClosed);
    }

    void TryAskForNotificationPermission_PreRequestDialog_CONFIRMED_AndClosed()
    {
        Notifications.ToggleLocalNotifications(); // Go for it!
    }

    void TryAskForNotificationPermission_PreRequestDialog_DENIED()
    {
        string header = ScriptLocalization.Script.Notifications_Ask_Denied_Header;
        string body = ScriptLocalization.Script.Notifications_Ask_Denied_Body;
        GuiManager.ShowModal_1Button(header, body);
    }

    #endregion

    #region Rating

    // Trigger a rating dialog
    public bool TryShowRatingDialog()
    {
        if( UniRate.Instance.ShouldPromptForRating() && LevelDataManager.GetNumLevelsWon() >= k_numLevelUnlocksBeforeRatingPrompt )
        {
            ShowPreRateDialog();
            return true;
        }

        return false;
    }

    void ShowSimpleAppRateFlowiOS()
    {
        if( GGAppRateUtils.SupportsInsideAppReview() )
        {
            UniRate.Instance.OpenRatePage();
        }
        else ShowPreRateDialog();
    }

    public void ShowPreRateDialog()
    {
        GuiManager.ShowModal_2Button(ScriptLocalization.Script.Dialog_PreRate_Title,
                                   ScriptLocalization.Script.Dialog_PreRate_Body,
                                   ScriptLocalization.Script.Dialog_PreRate_Lots + " :)",
                                   ScriptLocalization.Script.Dialog_PreRate_Meh + " :|",
                                   Event_PreRatingDialog_Response_YES,
                                   Event_PreRatingDialog_Response_NO,
                                   Event_PreRatingDialog_Response_NO);
    }

    public void Event_PreRatingDialog_Response_YES()
    {
        GGAnalyticsHelper.SendUIEvent( "PreRatingDialog", "Yes" );
        Track.PreRatingPopup_LoveIt();

        #if UNITY_IOS
        if( GGAppRateUtils.SupportsInsideAppReview() )
        {
            UniRate.Instance.OpenRatePage();
        }
        else UniRate.Instance.PromptIfNetworkAvailable();
        #elif UNITY_ANDROID
        UniRate.Instance.PromptIfNetworkAvailable();
        #endif
    }

    public void Event_PreRatingDialog_Response_NO()
    {
        GGAnalyticsHelper.SendUIEvent( "PreRatingDialog", "No" );
        ((MonoBehaviour) UniRate.Instance).SendMessage( "UniRateUserDeclinedPrompt" );
        Track.PreRatingPopup_Meh();

        GuiManager.ShowModal_1Button( ScriptLocalization.Script.Dialog_SendFeedback_Title, ScriptLocalization.Script.Dialog_SendFeedback_Body );
    }

    public void Event_EmailNegativeFeedbackRequested()
    {
        Globals.SendFeedbackEmail_Negative();
    }

    public void Event_UniRateFailDetected(UniRate.Error error)
    {
        if(error == UniRate.Error.AppNotFoundOnAppStore)
        {
            Track.UnirateError("AppNotFoundOnAppStore");
        }
        else if(error == UniRate.Error.BundleIdDoesNotMatchAppStore)
        {
            Track.UnirateError("BundleIdDoesNotMatchAppStore");
        }
        else if(error == UniRate.Error.NetworkError)
        {
            Track.UnirateError("Network");
        }
        else if(error == UniRate.Error.NotTheLatestVersion)
        {
            Track.UnirateError("NotTheLatestVersion");
        }
        else if(error == UniRate.Error.AppStoreIDNotFound)
        {
            Track.UnirateError("AppStoreIDNotFound");
        }
        else
        {
            Track.UnirateError("Other: " + error.ToString());
        }

        GuiManager.ErrorMessage("UniRate Error: " + error.ToString());
    }

    #endregion

    //	method to access androidback button event for back button presses in main game
    //	returns true or false if esc is pressed, which is the back button key code
    public static bool AndroidBackButtonOrESCPressed()
    {
        if( ConsoleCommands.TEST_SimulateAndroidBackButtonPress )
        {
            return true;
        }
        return Input.GetKeyUp( KeyCode.Escape );
    }

    void OnApplicationPause( bool pauseStatus )
    {
        if( Application.isEditor && DEBUG.SkipApplicationPauseEventInEditor )
            return;

        //	to prevent persisting duplicate pushes, clear all notifications when the app is entered,
        //	before scheduling new ones when the application is paused.

        if(pauseStatus)
        {
            //stuff only called when application pauses
            SaveCurrentSceneAndPlayerData(false);
            Notifications.ScheduleNotifications();
            CloudSaveManager.OnApplicationPause();
        }
        else
        {
            Notifications.ClearAllNotifications();
            // Resume MonsterHome coroutines that may have been terminated by Application suspension
            Component_MonsterHome.Application_UnSuspended();
            UnityCustomEventSender.Application_UnSuspended();
            AndroidBackPathItem.ResetAndInitStack();
        }

    }

    void OnApplicationQuit()
    {
        RunShutdownTasks();
    }

    public void Quit()
    {
        if( Application.platform == RuntimePlatform.Android )
        {
            string headingText = ScriptLocalization.Script.Android_BackExitConfirm_Header;
            string bodyText = ScriptLocalization.Script.Android_BackExitConfirm_Body;
            string okayText = ScriptLocalization.Script.Button_Exit;
            string cancelText = ScriptLocalization.Script.Button_Cancel;

            GuiManager.ShowModal_2Button( headingText, bodyText, okayText, cancelText, AndroidQuitConfirmed, null, null, true );
        }
        else RunShutdownTasks(); // on non android devices always exit the application
    }

    /// works if application quits while on android device
    void AndroidQuitConfirmed()
    {
        RunShutdownTasks();

        AndroidJavaObject activity = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ).GetStatic<AndroidJavaObject>( "currentActivity" );
        activity.Call<bool>( "moveTaskToBack", true );
    }

    void RunShutdownTasks()
    {
        IsShuttingDown = true;

        Globals.LogUnityMessage( "Shutting Down..." );

        // ALWAYS want to save as completed
        SaveCurrentSceneAndPlayerData( false );

        //Last chance to sync, but most probably the app will be killed by the OS before the request is complete
        CloudSaveManager.OnApplicationPause();
    }

    void TrySaveLevel_OrResetCompletedLevel()
    {
        if(CurrentLevel == null)
            return;

        if( CurrentLevel.Data.Saves == false )
        {
            if( DeleteCurrentLevel )
                DeleteCurrentLevelNow();
            return;
        }

        // careful! move this code if level can be terminated in a non-fatal way!
        OwnedMonsterManager.UpdateAllOwnedMonsterDataFromCurrentLevel();

        if( DeleteCurrentLevel )
        {
            DeleteCurrentLevelNow();
            GGSaveLoad.SaveEssentials();
        }
        else
        {
            Level currentLevel = Instance.CurrentLevel;
            currentLevel.Data.TimesExitedWithoutEnd++;

            if( Game.InAHomeArea )
            {
                GGSaveLoad.SaveCamp( currentLevel );
                LevelDataManager.SaveFileJustUpdated();
            }
            else GGSaveLoad.SaveLevel( currentLevel );
        }
    }

    void DeleteCurrentLevelNow()
    {
        if( DeleteCurrentLevel == false )
        {
            GuiManager.ErrorMessage( "Trying to delete the current level's save data (" + CurrentLevel.Data.LevelID + ") but the variable DeleteCurrentLevel is false" );
            return;
        }
        if( CurrentLevel.Data.IsAHomeArea )
        {
            GuiManager.ErrorMessage( "Trying to call DeleteCurrentLevelNow() on a Camp area. " +
            "This is currently prevented right here so we don't ever delete a camp. If this is " +
            "what you really intend, please update this code." );
            DeleteCurrentLevel = false;
            return;
        }

        CurrentLevel.Data.TimesExitedWithoutEnd = 0;
        GGSaveLoad.DeleteLevelData( CurrentLevel.ID );
        GoalManager.ResetCurrentGoals();
        DeleteCurrentLevel = false;
    }
}
