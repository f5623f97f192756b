/*
 * Rebuilds every level's goal lists from the _Data_Goals table, then keeps the current level's
 * have-object goals in step with the board and fills the HUD goal panel. Rows with a fog area
 * become fog goals; the rest become star goals, numbered per level in row order and given saved
 * progress by that number. LoadGoals must run before the other methods, which read the lists it
 * creates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Builds the levels' star goals from _Data_Goals with saved progress; fills the HUD's goal panel.</summary>
public static class GoalManager
{
    /// <summary>Off while a level loads.</summary>
    public static bool GoalProgressionEnabled = true;

    public static void LoadGoals()
    {
        // Clearing first means a second load replaces the goals instead of adding duplicates.
        foreach (LevelData level in LevelDataManager.LevelData.Values)
        {
            level.ActiveStarGoals = new List<Goal>();
            level.FogGoals = new List<Goal>();
        }
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Goals");
        for (int i = 0; i < table.NumRows; i++)
        {
            LevelData level = LevelDataManager.LevelData[table.GetString(i, "Level")];
            // UIIndex is the star-goal count so far, so a level's star goals get 0, 1, 2 in row
            // order. A fog row also takes the current count but is not added, so the next star
            // goal gets that same number.
            Goal goal = new Goal() { OwnerLevel = level, UIIndex = level.ActiveStarGoals.Count, Type = table.GetString(i, "Type"), ObjectID = table.GetString(i, "Object"), TargetCount = table.GetInt(i, "Count", 1), Title = table.GetString(i, "Title"), Text = table.GetString(i, "Text"), HelpText = table.GetString(i, "Help"), SkipCostGems = table.GetInt(i, "SkipCost"), FogAreaID = table.GetString(i, "Fog") };
            if (goal.FogAreaID != string.Empty)
            {
                level.FogGoals.Add(goal);
                continue;
            }
            // Saved progress is matched by position, so goal 2 reads SavedGoalProgress[2]; goals
            // beyond the saved list keep Progress at zero.
            if (goal.UIIndex < level.SavedGoalProgress.Count)
            {
                goal.Progress = level.SavedGoalProgress[goal.UIIndex];
                // Set directly, not through SetProgress, so loading plays no feedback and changes
                // no stars.
                goal.Complete = goal.Progress >= goal.TargetCount;
            }
            level.ActiveStarGoals.Add(goal);
        }
        Debug.Log("[GoalManager] " + table.NumRows + " goals");
    }

    public static void DisableGoalProgression()
    {
        GoalProgressionEnabled = false;
    }

    public static void EnableGoalProgression()
    {
        GoalProgressionEnabled = true;
    }

    /// <summary>Recounts the current level's "have object" goals (star and fog) from the board's cells.</summary>
    public static void HomeLoaded_RefreshHaveObjectGoals()
    {
        List<DrawnObject> objects = Singleton<Board>.Instance.GetAllObjects();
        // Fog goals are counted too, so a fog area can clear once enough of its object is on the
        // board.
        foreach (Goal goal in Game.Instance.CurrentLevel.Data.ActiveStarGoals.Concat(Game.Instance.CurrentLevel.Data.FogGoals))
        {
            if (goal.Type == Goal.k_typeHaveObject)
            {
                // Progress is the number of board objects whose prefab name equals ObjectID;
                // feedback plays only while progression is enabled, and goals already complete
                // ignore the call.
                goal.SetProgress(objects.FindAll(obj => obj.m_prefabName == goal.ObjectID).Count, GoalProgressionEnabled);
            }
        }
    }

    public static void ResetCurrentGoals()
    {
        // Only star goals are reset; fog goals keep their progress and completion.
        foreach (Goal goal in Game.Instance.CurrentLevel.Data.ActiveStarGoals)
        {
            goal.Progress = 0;
            goal.Complete = false;
        }
    }

    public static void SetGoalInfoPanelTextAndState(int index)
    {
        InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
        LevelData level = Game.Instance.CurrentLevel.Data;
        Goal goal = level.ActiveStarGoals[index];
        hud.Universal_Goals_GoalTitle.text = goal.Title;
        hud.Universal_Goals_ObjectiveCount.text = goal.CountLabelText;
        hud.Universal_Goals_GoalText.text = goal.Text;
        hud.Universal_Goals_GoalTextWide.text = goal.Text;
        hud.Universal_Goals_HelpText.text = goal.HelpText;
        hud.Universal_Goals_CompleteStamp.SetActive(goal.Complete);
        hud.Universal_Goals_RewardContainerObj.SetActive(level.GoalRewardPrefab != null);
        if (level.GoalRewardPrefab != null)
        {
            hud.Universal_Goals_RewardItemName.text = MatchObjectDefinition.Definitions[level.GoalRewardPrefab].Name;
        }
        hud.SkipQuestPanel.SetActive(goal.CanPayToSkip);
        hud.SkipQuestCostLabel.text = goal.SkipCostGems.ToString();
        Debug.Log("[GoalManager] Goal panel " + index + ": " + goal.Title + " " + goal.CountLabelText);
    }
}
