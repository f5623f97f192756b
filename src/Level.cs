using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// The level (or camp) being played: its data, board, state and points. Load builds it from the
/// level's map (LevelMap) and its save; Game drives it through Update.
/// </summary>
public class Level
{
    /// <summary>Seconds the win or defeat banner shows before the level moves on.</summary>
    public const float k_endBannerSeconds = 2f;

    public readonly string ID;
    public readonly LevelData Data;
    public int Points;
    public bool RewardsSavedToFile;
    /// <summary>What pauses the level while open (dialogs).</summary>
    public readonly List<object> ActivePausers = new List<object>();

    LevelStateID m_state = LevelStateID.Loading;
    float m_stateStartTime;
    bool m_endFlowStarted;

    Level(string levelID, LevelData data)
    {
        ID = levelID;
        Data = data;
    }

    public LevelStateID State
    {
        get { return m_state; }
    }

    /// <summary>
    /// Builds the board from the level's map and its save (if made for the current map version, or a camp's) and
    /// makes it the current level; null when the level has no data or no map.
    /// </summary>
    public static Level Load(string levelID)
    {
        LevelData data;
        LevelMap map = LevelMap.Load(levelID);
        if (!LevelDataManager.LevelData.TryGetValue(levelID, out data) || map == null)
        {
            Debug.LogError("[Level] No level data or map for " + levelID);
            return null;
        }

        Level level = new Level(levelID, data);
        Board board = Singleton<Board>.Instance;
        board.Build(map);
        SaveData_Level save = data.Saves ? GGSaveLoad.LoadLevel(levelID) : null;
        if (save != null && (save.m_mapVersion == data.MapVersion || data.IsAHomeArea))
        {
            level.Points = save.m_points;
            board.RestoreFromSaveData(save);
        }
        else
        {
            foreach (LevelMap.StartObject start in map.Objects)
            {
                DrawnObject.Create(PrefabDB.GetPrefab(start.PrefabName), board.GetCell(start.X, start.Y));
            }
        }
        if (data.IsAHomeArea)
        {
            PlaceBringHomeRewards(board);
        }

        Game.Instance.CurrentLevel = level;
        Debug.Log("[Level] Loaded " + levelID + " (" + board.GetAllObjects().Count + " objects" + (save != null ? ", from save" : "") + ")");
        return level;
    }

    // The rewards brought home from levels arrive in the camp's free cells; what does not fit waits.
    static void PlaceBringHomeRewards(Board board)
    {
        SaveData_BringHome waiting = GGSaveLoad.LoadBringHomeData();
        if (waiting == null || waiting.m_drawnObjectsData.Count == 0)
        {
            return;
        }
        SaveData_BringHome stillWaiting = new SaveData_BringHome();
        foreach (string prefabName in waiting.m_drawnObjectsData)
        {
            BoardCell cell = board.GetFreeCell(false);
            if (cell == null)
            {
                stillWaiting.m_drawnObjectsData.Add(prefabName);
                continue;
            }
            DrawnObject.Create(PrefabDB.GetPrefab(prefabName), cell);
        }
        GGSaveLoad.ClearBringHomeData();
        if (stillWaiting.m_drawnObjectsData.Count > 0)
        {
            Debug.Log("[Level] No free camp cells for " + stillWaiting.m_drawnObjectsData.Count + " brought-home rewards; they wait");
            GGSaveLoad.SaveBringHomeData(stillWaiting);
        }
    }

    public SaveData_Level GetSaveDataObject()
    {
        Board board = Singleton<Board>.Instance;
        SaveData_Level save = new SaveData_Level { m_levelID = ID, m_mapVersion = Data.MapVersion, m_points = Points };
        foreach (BoardCell cell in board.AllCells)
        {
            if (cell.IsHealed)
            {
                save.m_healedCells.Add(cell.X + "," + cell.Y);
            }
        }
        foreach (Component_FogArea area in board.m_fogMap.m_fogAreas)
        {
            if (!area.IsFogged)
            {
                save.m_clearedFogAreas.Add(area.m_areaID);
            }
        }
        foreach (DrawnObject obj in board.GetAllObjects())
        {
            Monster monster = obj.GetComponent<Monster>();
            save.m_objects.Add(new SaveData_LevelObject
            {
                m_prefabName = obj.m_prefabName,
                m_x = obj.Cell.X,
                m_y = obj.Cell.Y,
                m_firstName = monster != null ? monster.FirstName : string.Empty,
                m_summoned = monster != null && monster.Summoned,
                m_loot = Enumerable.Range(0, obj.HasCustomLoot ? obj.CustomLootBundle.Count : 0).Select(i => obj.CustomLootBundle.GetPrefabAtIndex(i).name).ToList(),
                m_seenInDragonBook = monster != null && monster.SeenInDragonBook,
            });
        }
        return save;
    }

    public static bool LevelSaveFileExists(string levelID)
    {
        return GGSaveLoad.LoadLevel(levelID) != null;
    }

    /// <summary>The map version of the level's save, -1 without one.</summary>
    public static int GetSaveFileMapVersion_IfSaveExists(string levelID)
    {
        SaveData_Level save = GGSaveLoad.LoadLevel(levelID);
        return save != null ? save.m_mapVersion : -1;
    }

    public static int GetMostCurrentMapVersionNumber(string levelID)
    {
        return LevelDataManager.LevelData[levelID].MapVersion;
    }

    public static void DeleteSaveFileAndBackup(string levelID)
    {
        GGSaveLoad.DeleteLevelData(levelID);
        Debug.Log("[Level] Save of " + levelID + " deleted");
    }

    /// <summary>Each goal button shows empty or full from the level's goals; the unused ones (all on a score puzzle) hide.</summary>
    public void LoadComplete_StartPlaying()
    {
        InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
        string shown = string.Empty;
        for (int i = 0; i < hud.GoalButtons_Empty.Length; i++)
        {
            bool used = i < Data.ActiveStarGoals.Count && !Data.IsEventLevel_Type2_ScorePuzzle;
            hud.GoalButtons_Empty[i].SetActive(used && !Data.ActiveStarGoals[i].Complete);
            hud.GoalButtons_Full[i].SetActive(used && Data.ActiveStarGoals[i].Complete);
            shown += !used ? " hidden" : Data.ActiveStarGoals[i].Complete ? " full" : " empty";
        }
        Debug.Log("[HUD] Goal buttons:" + shown);
        SetState(LevelStateID.Playing);
    }

    /// <summary>Starts the music and shows, once, the tome tip of the level's ID; true when it showed.</summary>
    public bool ShowLevelStartTipAndStartMusic()
    {
        Singleton<MusicManager>.Instance.StartTrack();
        if (TomeTip.Tips.ContainsKey(ID) && !TomeTip.TipsShownBefore.Contains(ID))
        {
            TomeTip.ShowDialog(ID);
            return true;
        }
        return false;
    }

    public bool ShouldSimulateLevel()
    {
        return m_state == LevelStateID.Playing && ActivePausers.Count == 0;
    }

    public void SetState(LevelStateID state)
    {
        m_state = state;
        m_stateStartTime = Time.time;
        m_endFlowStarted = false;
        Debug.Log("[Level] " + ID + " " + state);
        if (state != LevelStateID.Complete && state != LevelStateID.Defeat)
        {
            return;
        }

        LevelUtils.EndLevel(this, state == LevelStateID.Complete ? EnumLevelEndStatus.WIN : EnumLevelEndStatus.DEFEAT);
        // A finished level starts afresh next time; a camp is never deleted.
        Game.Instance.DeleteCurrentLevel = !Data.IsAHomeArea;
        InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
        if (state == LevelStateID.Complete)
        {
            hud.HideNonLevelWinUI();
            hud.Headline_LevelCompleteBanner.SetActive(true);
        }
        else
        {
            hud.Headline_Defeat.SetActive(true);
        }
    }

    public void Update()
    {
        if (ShouldSimulateLevel())
        {
            LevelUtils.Stats.TimePlayed += Time.deltaTime;
            if (IsWinConditionMet())
            {
                Game.Instance.LevelCompleted();
            }
        }
        else if ((m_state == LevelStateID.Complete || m_state == LevelStateID.Defeat) && !m_endFlowStarted
                 && Time.time - m_stateStartTime >= k_endBannerSeconds)
        {
            m_endFlowStarted = true;
            if (m_state == LevelStateID.Complete)
            {
                InLevel_UIEventHandler.SetUpBringHomeMenuState();
            }
            else
            {
                Game.Instance.Request_LoadWorldMap();
            }
        }
    }

    // Won when the board holds the amount of the completion object the level data asks for.
    bool IsWinConditionMet()
    {
        if (!Data.HasWinCondition)
        {
            return false;
        }
        return Singleton<Board>.Instance.GetAllObjects().FindAll(o => o.m_prefabName == Data.LevelCompletion_PrefabName).Count >= Data.LevelCompletion_PrefabAmount;
    }

    /// <summary>The bring-home rewards are chosen (or there were none): back to the world map.</summary>
    public void BringHomeMenuDone()
    {
        Debug.Log("[Level] " + ID + " rewards done, " + Points + " points");
        Game.Instance.Request_LoadWorldMap();
    }
}
