using UnityEngine;

/// <summary>
/// One star goal of a level, read from the _Data_Goals table: make or keep TargetCount objects of
/// one kind ("HaveObject": that many on the board; "MakeObject": that many made), with the texts
/// the goal panel shows and the gem price to skip it. Progress reaching the target completes it,
/// with the HUD's feedback when it belongs to the level being played.
/// </summary>
public class Goal
{
    public const string k_typeHaveObject = "HaveObject";
    public const string k_typeMakeObject = "MakeObject";

    /// <summary>
    /// Seconds before the HUD plays the goal-complete feedback.
    /// </summary>
    public const float k_completeFeedbackDelay = 0.5f;

    public LevelData OwnerLevel;
    /// <summary>
    /// The goal's button on the HUD (its index in the level's ActiveStarGoals).
    /// </summary>
    public int UIIndex;
    public string Type;
    public string ObjectID;
    public int TargetCount;
    public string Title;
    public string Text;
    public string HelpText;
    public int SkipCostGems;

    public int Progress;
    public bool Complete;

    public bool CanPayToSkip
    {
        get { return SkipCostGems > 0 && !Complete; }
    }

    public string CountLabelText
    {
        get { return Mathf.Min(Progress, TargetCount) + "/" + TargetCount; }
    }

    private bool IsInCurrentLevel
    {
        get { return Game.Instance.CurrentLevel != null && Game.Instance.CurrentLevel.Data == OwnerLevel; }
    }

    /// <summary>
    /// Sets the goal's count. Reaching the target completes it; with playFeedback, and while the
    /// goal's level is being played, the HUD shows the progress or the completion.
    /// </summary>
    public void SetProgress(int progress, bool playFeedback)
    {
        if (Complete)
        {
            return;
        }

        bool progressed = progress > Progress;
        Progress = progress;
        if (Progress >= TargetCount)
        {
            MarkComplete(playFeedback);
        }
        else if (progressed && playFeedback && IsInCurrentLevel)
        {
            Singleton<InLevel_UIEventHandler>.Instance.GoalProgressedButNotComplete(UIIndex, true, this);
        }
    }

    /// <summary>
    /// Completes the goal at once (paid for with gems by the HUD).
    /// </summary>
    public void Skip()
    {
        Debug.Log("[Goal] Skipped: " + Title);
        SetProgress(TargetCount, true);
    }

    /// <summary>
    /// Drops the level's goal reward into a free cell of the board.
    /// </summary>
    public void DropReward()
    {
        Debug.Log("[Goal] Reward dropped: " + OwnerLevel.GoalRewardPrefab);
        DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(OwnerLevel.GoalRewardPrefab), PrefabDB.GetPrefab("ParticleRoot_ShopBuyImpact"));
    }

    public void ResetProgress()
    {
        Progress = 0;
        Complete = false;
    }

    private void MarkComplete(bool playFeedback)
    {
        Complete = true;
        OwnerLevel.StarsEarned = Mathf.Max(OwnerLevel.StarsEarned, OwnerLevel.GoalsCompleteInAllChains);
        Debug.Log("[Goal] Complete: " + Title + " (" + OwnerLevel.LevelID + ")");

        if (playFeedback && IsInCurrentLevel)
        {
            Singleton<InLevel_UIEventHandler>.Instance.CompleteGoal(UIIndex, this, k_completeFeedbackDelay);
        }
        // The camp re-tallies its stars itself once the feedback has played.
        if (!OwnerLevel.IsAHomeArea)
        {
            LevelDataManager.ReTallyNumStarsEarned(false);
        }
    }
}
