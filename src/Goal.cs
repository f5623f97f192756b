using UnityEngine;

/// <summary>A star goal from _Data_Goals: have ("HaveObject") or make ("MakeObject") TargetCount of ObjectID.</summary>
public class Goal
{
    public const string k_typeHaveObject = "HaveObject";
    public const string k_typeMakeObject = "MakeObject";
    private const float k_completeFeedbackDelay = 0.5f;

    public LevelData OwnerLevel;
    /// <summary>Its goal button (index in ActiveStarGoals).</summary>
    public int UIIndex;
    public string Type;
    public string ObjectID;
    public int TargetCount;
    public string Title;
    public string Text;
    public string HelpText;
    public int SkipCostGems;
    /// <summary>The fog area a fog goal clears; empty for a star goal.</summary>
    public string FogAreaID = string.Empty;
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

    /// <summary>Reaching the target completes it; with playFeedback in its level the HUD shows it.</summary>
    public void SetProgress(int progress, bool playFeedback)
    {
        if (Complete)
        {
            return;
        }
        bool progressed = progress > Progress;
        Progress = progress;
        if (FogAreaID != string.Empty)
        {
            Complete = Progress >= TargetCount && IsInCurrentLevel;
            if (Complete)
            {
                Singleton<Board>.Instance.m_fogMap.GetArea(FogAreaID).Unfog();
            }
            return;
        }
        if (Progress < TargetCount)
        {
            if (progressed && playFeedback && IsInCurrentLevel)
            {
                Singleton<InLevel_UIEventHandler>.Instance.GoalProgressedButNotComplete(UIIndex, true, this);
            }
            return;
        }
        Complete = true;
        OwnerLevel.StarsEarned = Mathf.Max(OwnerLevel.StarsEarned, OwnerLevel.GoalsCompleteInAllChains);
        Debug.Log("[Goal] Complete: " + Title + " (" + OwnerLevel.LevelID + ")");
        if (playFeedback && IsInCurrentLevel)
        {
            Singleton<InLevel_UIEventHandler>.Instance.CompleteGoal(UIIndex, this, k_completeFeedbackDelay);
            // The camp's star count rose: alarm clock bonuses may spawn.
            BrataRen.MergeDragons.GGAlarmClockManager.OnStarCountUpdated();
        }
        // The camp re-tallies its stars itself after the feedback.
        if (!OwnerLevel.IsAHomeArea)
        {
            LevelDataManager.ReTallyNumStarsEarned(false);
        }
    }

    public void Skip()
    {
        Debug.Log("[Goal] Skipped: " + Title);
        SetProgress(TargetCount, true);
    }

    /// <summary>Drops the level's goal reward into a free cell.</summary>
    public void DropReward()
    {
        Debug.Log("[Goal] Reward dropped: " + OwnerLevel.GoalRewardPrefab);
        DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(OwnerLevel.GoalRewardPrefab), PrefabDB.GetPrefab("ParticleRoot_ShopBuyImpact"));
    }
}
