using BrataRen.MergeDragons;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using UnityEngine;

/// <summary>Ends levels and keeps the statistics of the level being played.</summary>
public static class LevelUtils
{
    public class LevelStats
    {
        public float TimePlayed;
        public int ObjectsCreated;
        public int ObjectsDestroyed;

        public void Reset()
        {
            TimePlayed = 0f;
            ObjectsCreated = 0;
            ObjectsDestroyed = 0;
        }

        public override string ToString()
        {
            return string.Format("{0:0}s played, {1} objects created, {2} removed", TimePlayed, ObjectsCreated, ObjectsDestroyed);
        }
    }

    public static readonly LevelStats Stats = new LevelStats();

    /// <summary>Records a level's end; a win counts in its data, sends its progress reward home and marks a first win for the map;
    /// a score puzzle of an entered competition posts its points.</summary>
    public static void EndLevel(Level level, EnumLevelEndStatus status)
    {
        if (status == EnumLevelEndStatus.WIN)
        {
            if (!level.Data.EverCompleted)
            {
                Game.Instance.m_levelIDJustCompletedForFirstTime = level.ID;
            }
            Game.Instance.m_levelJustWon = level.ID;
            level.Data.TimesWon++;
            level.Data.EverCompleted = true;
            level.Data.TimesExitedWithoutEnd = 0;

            // The level's progress reward goes to the camp; the world map tells the player.
            level.Data.RewardPrefabNameEarned = level.Data.ProgressRewardPrefabName;
            if (level.Data.RewardPrefabNameEarned != string.Empty)
            {
                SaveLoad.AddItemToSavedBringHomeRewards(level.Data.RewardPrefabNameEarned);
            }
        }
        // A score puzzle's points go to the leaderboard of the competition the player entered.
        GGCompetitionDefinition competition = GGEventManager.Instance.GetCompetitionDefinition();
        if (level.Data.IsEventLevel_Type2_ScorePuzzle && GGEventManager.Instance.HasPlayerEnteredCurrentCompetitionEvent() && competition.GetLevelId() == level.ID)
        {
            GGServices.GetGameBackendService().GetModule<LiveEventGBSModule>().PostLeaderboardScore(competition.GetEventData().leaderboard_key, level.Points);
        }
        Debug.Log("[Level] End " + level.ID + ": " + status + ", " + level.Points + " points, " + Stats);
    }
}
