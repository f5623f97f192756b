using BrataRen.MergeDragons;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level (or camp) being played: its data, board, state and points. Level.Load builds it from
/// the level's map (LevelMap) and its save; Game drives it through Update.
/// </summary>
public class Level
{
    /// <summary>
    /// Seconds the win or defeat banner shows before the level moves on.
    /// </summary>
    public const float k_endBannerSeconds = 2f;

    public readonly string ID;
    public readonly LevelData Data;
    public int Points;
    public bool RewardsSavedToFile;
    /// <summary>
    /// Whatever pauses the level while it is open (dialogs, menus).
    /// </summary>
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

    #region Loading and saving

    /// <summary>
    /// Builds the level's board from its map and its save (a save of another map version is not
    /// used) and makes it the current level. Null when the level has no data or no map.
    /// </summary>
    public static Level Load(string levelID)
    {
        LevelData data;
        if (!LevelDataManager.LevelData.TryGetValue(levelID, out data))
        {
            Debug.LogError("[Level] No level data for " + levelID);
            return null;
        }
        LevelMap map = LevelMap.Load(levelID);
        if (map == null)
        {
            Debug.LogError("[Level] No map for " + levelID);
            return null;
        }

        Level level = new Level(levelID, data);
        Board board = Singleton<Board>.Instance;
        board.Build(map);

        SaveData_Level save = data.Saves ? GGSaveLoad.LoadLevel(levelID) : null;
        if (save != null && save.m_mapVersion == data.MapVersion)
        {
            level.Points = save.m_points;
            board.RestoreFromSaveData(save);
        }
        else
        {
            foreach (LevelMap.StartObject start in map.Objects)
            {
                BoardCell cell = board.GetCell(start.X, start.Y);
                if (cell != null && cell.IsFree)
                {
                    DrawnObject.Create(PrefabDB.GetPrefab(start.PrefabName), cell);
                }
            }
        }

        if (data.IsAHomeArea)
        {
            PlaceBringHomeRewards(board);
        }

        Game.Instance.CurrentLevel = level;
        Debug.Log("[Level] Loaded " + levelID + " (" + board.Width + "x" + board.Height + ", " + board.GetAllObjects().Count + " objects" + (save != null ? ", from save" : "") + ")");
        return level;
    }

    /// <summary>
    /// The rewards brought home from levels arrive in the camp's free cells.
    /// </summary>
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
            // What did not fit waits for the next visit.
            Debug.Log("[Level] No free camp cells for " + stillWaiting.m_drawnObjectsData.Count + " brought-home rewards; they wait");
            GGSaveLoad.SaveBringHomeData(stillWaiting);
        }
    }

    public SaveData_Level GetSaveDataObject()
    {
        Board board = Singleton<Board>.Instance;
        SaveData_Level save = new SaveData_Level();
        save.m_levelID = ID;
        save.m_mapVersion = Data.MapVersion;
        save.m_points = Points;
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
            SaveData_LevelObject saved = new SaveData_LevelObject();
            saved.m_prefabName = obj.m_prefabName;
            saved.m_x = obj.Cell.X;
            saved.m_y = obj.Cell.Y;
            Monster monster = obj.GetComponent<Monster>();
            if (monster != null)
            {
                saved.m_firstName = monster.FirstName;
                saved.m_summoned = monster.Summoned;
            }
            save.m_objects.Add(saved);
        }
        return save;
    }

    public static bool LevelSaveFileExists(string levelID)
    {
        return GGSaveLoad.LoadLevel(levelID) != null;
    }

    /// <summary>
    /// The map version the level's save was made with, or -1 without a save.
    /// </summary>
    public static int GetSaveFileMapVersion_IfSaveExists(string levelID)
    {
        SaveData_Level save = GGSaveLoad.LoadLevel(levelID);
        return save != null ? save.m_mapVersion : -1;
    }

    /// <summary>
    /// The version of the level's current map (its level data's).
    /// </summary>
    public static int GetMostCurrentMapVersionNumber(string levelID)
    {
        return LevelDataManager.LevelData[levelID].MapVersion;
    }

    public static void DeleteSaveFileAndBackup(string levelID)
    {
        GGSaveLoad.DeleteLevelData(levelID);
        Debug.Log("[Level] Save of " + levelID + " deleted");
    }

    #endregion

    #region Playing

    public void LoadComplete_StartPlaying()
    {
        SetState(LevelStateID.Playing);
    }

    /// <summary>
    /// Starts the level's music and shows the level's start tip (the tome tip with the level's
    /// ID) the first time. True when the tip showed.
    /// </summary>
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

        if (state == LevelStateID.Complete)
        {
            LevelUtils.EndLevel(this, EnumLevelEndStatus.WIN);
            // A finished level starts fresh next time; a camp is never deleted.
            Game.Instance.DeleteCurrentLevel = !Data.IsAHomeArea;
            Singleton<InLevel_UIEventHandler>.Instance.HideNonLevelWinUI();
            Singleton<InLevel_UIEventHandler>.Instance.Headline_LevelCompleteBanner.SetActive(true);
        }
        else if (state == LevelStateID.Defeat)
        {
            LevelUtils.EndLevel(this, EnumLevelEndStatus.DEFEAT);
            Game.Instance.DeleteCurrentLevel = !Data.IsAHomeArea;
            Singleton<InLevel_UIEventHandler>.Instance.Headline_Defeat.SetActive(true);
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

    /// <summary>
    /// The level is won when the board holds the amount of the completion object its data asks
    /// for.
    /// </summary>
    bool IsWinConditionMet()
    {
        if (!Data.HasWinCondition || string.IsNullOrEmpty(Data.LevelCompletion_PrefabName))
        {
            return false;
        }
        int count = 0;
        foreach (DrawnObject obj in Singleton<Board>.Instance.GetAllObjects())
        {
            if (obj.m_prefabName == Data.LevelCompletion_PrefabName)
            {
                count++;
            }
        }
        return count >= Data.LevelCompletion_PrefabAmount;
    }

    /// <summary>
    /// The bring-home rewards are chosen (or there were none): the level is over and the player
    /// goes back to the world map.
    /// </summary>
    public void BringHomeMenuDone()
    {
        Debug.Log("[Level] " + ID + " rewards done, " + Points + " points");
        Game.Instance.Request_LoadWorldMap();
    }

    #endregion
}
