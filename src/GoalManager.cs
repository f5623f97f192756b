using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every level's star goals from the _Data_Goals table (with the saved progress), keeps
/// goal progression switched off while a level loads, recounts the camp's "have object" goals and
/// fills the HUD's goal panel.
/// </summary>
public static class GoalManager
{
    public const string k_table = "_Data_Goals";

    public static bool GoalProgressionEnabled = true;

    public static void LoadGoals()
    {
        foreach (LevelData level in LevelDataManager.LevelData.Values)
        {
            level.ActiveStarGoals = new List<Goal>();
        }

        int count = 0;
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            LevelData level = LevelDataManager.LevelData[table.GetString(i, "Level")];
            Goal goal = new Goal();
            goal.OwnerLevel = level;
            goal.UIIndex = level.ActiveStarGoals.Count;
            goal.Type = table.GetString(i, "Type");
            goal.ObjectID = table.GetString(i, "Object");
            goal.TargetCount = table.GetInt(i, "Count", 1);
            goal.Title = table.GetString(i, "Title");
            goal.Text = table.GetString(i, "Text");
            goal.HelpText = table.GetString(i, "Help");
            goal.SkipCostGems = table.GetInt(i, "SkipCost");
            if (goal.UIIndex < level.SavedGoalProgress.Count)
            {
                goal.Progress = level.SavedGoalProgress[goal.UIIndex];
                goal.Complete = goal.Progress >= goal.TargetCount;
            }
            level.ActiveStarGoals.Add(goal);
            count++;
        }
        Debug.Log("[GoalManager] " + count + " goals loaded");
    }

    public static void DisableGoalProgression()
    {
        GoalProgressionEnabled = false;
    }

    public static void EnableGoalProgression()
    {
        GoalProgressionEnabled = true;
    }

    /// <summary>
    /// Recounts the current level's "have object" goals from the objects in the board's cells. Feedback
    /// plays only while goal progression is on.
    /// </summary>
    public static void HomeLoaded_RefreshHaveObjectGoals()
    {
        LevelData level = Game.Instance.CurrentLevel.Data;
        List<DrawnObject> objects = Singleton<Board>.Instance.GetAllObjects();
        foreach (Goal goal in level.ActiveStarGoals)
        {
            if (goal.Type != Goal.k_typeHaveObject)
            {
                continue;
            }
            int have = 0;
            foreach (DrawnObject obj in objects)
            {
                if (obj.m_prefabName == goal.ObjectID)
                {
                    have++;
                }
            }
            goal.SetProgress(have, GoalProgressionEnabled);
        }
    }

    /// <summary>
    /// The current level starts over: its goals lose their progress.
    /// </summary>
    public static void ResetCurrentGoals()
    {
        foreach (Goal goal in Game.Instance.CurrentLevel.Data.ActiveStarGoals)
        {
            goal.ResetProgress();
        }
    }

    /// <summary>
    /// Fills the level HUD's goal panel with the goal at this index.
    /// </summary>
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

        Debug.Log("[GoalManager] Goal panel " + index + ": " + goal.Title + " " + goal.CountLabelText + (goal.Complete ? " (complete)" : string.Empty));
    }
}
