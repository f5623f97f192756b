/*
 * Builds the client-side model of a live event from a backend record. The constructor turns Unix
 * start and end timestamps into UTC times and parses the JSON custom data. It also stores the
 * localized name key in a static field shared by every instance, and hands the gacha unlock period
 * and gacha data to GGGachaManager. Reward tiers are built from cumulative score thresholds, then
 * queried for progress bars, reward id lists and segment widths. Time left is measured against UTC
 * now shifted by the timer service's remote-local delta, which also decides the countdown, live or
 * finished state.
 */
using BrataRen.Framework;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using BrataRen.MergeDragons.Types;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    /*
     * Represents an in-game event.
     */
    public class GGEventDefinition
    {

        public enum EventState
        {
            Countdown,
            Live,
            Finished
        }
        /// <summary>
        /// Shared by all instances, so the most recently constructed definition decides what
        /// EventName returns.
        /// </summary>
        private static string StaticEventName = string.Empty;

        public static string EventName
        {
            get
            {
               
                // Returns the localized text for the stored key when the key or its lookup is
                // non-empty, and an empty string otherwise.
                if (!string.IsNullOrEmpty(StaticEventName) ||
                    !string.IsNullOrEmpty(ScriptLocalization.Get(StaticEventName)))
                {
                    return ScriptLocalization.Get(StaticEventName);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        private DateTime eventStart;
        private DateTime eventEnd;
        private string eventId;

        private string resourceId;
        private GGEventCustomData ggEventCustomData;

        public Dictionary<int, string> currencyToPrefabNameDict;

        /// <summary>
        /// Three hours, passed to GGGachaManager during construction and not read anywhere else in
        /// this class.
        /// </summary>
        private TimeSpan gachaUnlockPeriod = new TimeSpan(3, 0, 0);

        private List<GGEventRewardTier> rewardTiers;

        /// <summary>
        /// Kept so the raw end timestamp can be returned without converting eventEnd back to
        /// seconds.
        /// </summary>
        private LiveEventRO liveEventRO;

        public GGEventDefinition(LiveEventRO liveEventRo)
        {

            // Seconds since the Unix epoch become a UTC DateTime; for example, 86400 gives
            // 1970-01-02 00:00 UTC.
            eventStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(liveEventRo.StartDateTimestamp);
            eventEnd = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(liveEventRo.EndDateTimestamp);
            

            // The level name, unlock thresholds, sprite names and localized name key all come from
            // this parsed object.
            ggEventCustomData =  JsonUtility.FromJson<GGEventCustomData>(liveEventRo.CustomData);
            // Overwrites the shared static, which affects EventName for every instance.
            StaticEventName = ggEventCustomData.event_localized_name_key;
            eventId = liveEventRo.Name;
            resourceId = liveEventRo.ResourceIcon;
            GGGachaManager.SetGachaUnlockPeriod(gachaUnlockPeriod);

            // Runs inside the constructor, so the reward queries below always find rewardTiers
            // populated.
            InitRewards(liveEventRo.RewardData);
            GGGachaManager.SetGachaDefinition(liveEventRo.GachaData);

            currencyToPrefabNameDict = liveEventRo.CurrencyToPrefabNameDict;

            this.liveEventRO = liveEventRo;
        }

        public string GetLevelId() {
            return ggEventCustomData.level_name;
        }

        public string GetResourceId() {
            return resourceId;
        }

        /// <summary>
        /// Returns the backend event Name, not a localized display name; use the static EventName
        /// for the localized one.
        /// </summary>
        public string GetEventName()
        {
            return eventId;
        }

        public int GetShopUnlockThreshold() {
            return ggEventCustomData.shop_unlock_threshold;
        }

        public int GetGachaUnlockThreshold()
        {
            return ggEventCustomData.gacha_unlock_threshold;
        }
        
        public string GetEventButtonIconSpriteName() {
            return ggEventCustomData.event_icon_sprite_name;
        }

        public string GetEventTeaserSpriteName() {
            return ggEventCustomData.event_teaser_sprite_name;
        }

        public string GetEventBackdropSpriteName()
        {
            return ggEventCustomData.event_backdrop_sprite_name;
        }

        /// <summary>
        /// Level indices run from 0 to Count - 1, but GetEventProgress reports Count once the last
        /// tier is complete.
        /// </summary>
        public int GetMaxLevel() {
            return rewardTiers.Count;
        }

        public DateTime GetEventEndTime() {
            return eventEnd;
        }

        public long GetEventEndTimeEpoch() {
            return liveEventRO.EndDateTimestamp;
        }
        
        /// <summary>
        /// Each backend Tier value is a cumulative score threshold, and pointsInTier is its
        /// difference from the previous entry in list order. For example, thresholds 10, 25 and 45
        /// give levels 0, 1 and 2 with widths 10, 15 and 20.
        /// </summary>
        private void InitRewards(LiveEventRewardRO rewardData)
        {
            List<LiveEventRewardTierRO> rewardTierROs = rewardData.Tiers;

            rewardTiers = new List<GGEventRewardTier>();
            int level = 0;
            int lastTierLevel = 0;
            foreach (LiveEventRewardTierRO rewardTierRO in rewardTierROs)
            {
                int pointsInTier = rewardTierRO.Tier - lastTierLevel;
                GGEventRewardTier rewardTier = new GGEventRewardTier(level, rewardTierRO.Tier, rewardTierRO.RewardObjectID, pointsInTier);
                rewardTiers.Add(rewardTier);
                level++;
                lastTierLevel = rewardTierRO.Tier;
            }
        }

        /// <summary>
        /// Maps ten ascending currency thresholds to prefab names numbered from 1; for example,
        /// threshold 50 is at index 3 and maps to Event_SpaceDust_4_Root.
        /// </summary>
        private void GenerateDummyCurrencyToPrefabDict() {
            currencyToPrefabNameDict = new Dictionary<int, string>();
            int[] thresholds = new int[] { 1, 4, 15, 50, 175, 550, 1750, 5500, 20000, 75000 };
            for (int i = 0; i < thresholds.Length; i++) {
                currencyToPrefabNameDict.Add(thresholds[i], string.Format("Event_SpaceDust_{0}_Root", i + 1));
            }
        }

        /// <summary>
        /// Both ends are inclusive, and indices at or past the tier count are skipped. For example,
        /// start 2 and end 4 with three tiers returns only tier 2. A negative start would throw.
        /// </summary>
        public List<GGEventRewardTier> GetRewardTiersBetween(int startLevel, int endLevel) {
            List<GGEventRewardTier> rewardTierBetween = new List<GGEventRewardTier>();

            for (int i = startLevel; i < endLevel + 1; i++) {
                if (i < rewardTiers.Count)
                {
                    rewardTierBetween.Add(rewardTiers[i]);
                }
            }
            return rewardTierBetween;
        }

        /// <summary>
        /// Unlike GetRewardTiersBetween, the end is exclusive and there is no bounds check, so
        /// callers must keep 0 &lt;= startLevel and endLevel &lt;= tier count.
        /// </summary>
        public List<string> GetRewardIdsBetween(int startLevel, int endLevel) {
            List<string> rewardIdsBetween = new List<string>();
            for (int i = startLevel; i < endLevel; i++) {
                rewardIdsBetween.Add(rewardTiers[i].rewardId);
            }
            return rewardIdsBetween;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the tier list.
        /// </summary>
        public GGEventRewardTier GetRewardTierAtIndex(int index) {
            if (index < 0 || index >= rewardTiers.Count) return null;
            return rewardTiers[index];
        }

        public string[] GetRewardsIds() {
            string[] rewardIds = new string[rewardTiers.Count];
            for (int i = 0; i < rewardTiers.Count; i++) {
                rewardIds[i] = rewardTiers[i].rewardId;
            }
            return rewardIds;
        }

        /// <summary>
        /// Returns each tier's width in points; for thresholds 10, 25 and 45 this is [10, 15, 20].
        /// </summary>
        public int[] GetRewardTierSegments() {
            int[] segments = new int[rewardTiers.Count];
            for (int i = 0; i < rewardTiers.Count; i++) {
                segments[i] = rewardTiers[i].pointsInTier;
            }
            return segments;
        }

        /// <summary>
        /// Walks the tiers in order, remembering the previous one, and stops at the first tier
        /// whose threshold is above the currency, or at the last tier. With thresholds 10, 25 and
        /// 45 and currency 30, it stops at level 2 with span 20 and progress 5. Currency 50 reaches
        /// the last tier with progress 25, which is clamped to level 3 with progress 20. With no
        /// tiers the result stays null.
        /// </summary>
        public GGEventProgress GetEventProgress(int eventCurrency) {
            GGEventProgress result = null;
            // A sentinel with threshold 0, so the first tier's span equals its own threshold.
            GGEventRewardTier currentTier = new GGEventRewardTier(-1, 0, string.Empty, 0);
            //find current tier we are in
            foreach (GGEventRewardTier rewardTier in rewardTiers) {
                if (eventCurrency < rewardTier.scoreThreshold || rewardTier.level == rewardTiers.Count - 1)
                {
                    int levelIndex = rewardTier.level;
                    int levelThreshold = rewardTier.scoreThreshold - currentTier.scoreThreshold;
                    int progress = eventCurrency - currentTier.scoreThreshold;
                    // Only reachable on the last tier, where currency can reach or exceed the span;
                    // the level is pushed one past the last index to mark completion and the bar is
                    // shown full.
                    if (progress >= levelThreshold) {
                        levelIndex++;
                        progress = levelThreshold;
                    }
                    string currentReward = rewardTier.rewardId;
                    result = new GGEventProgress(levelIndex, levelThreshold, progress, currentReward);
                    break;
                }
                currentTier = rewardTier;
            }
            return result;
        }

        public TimeSpan GetTimeUntilEventStarts()
        {
            //get server time adjusted time
            DateTime time = System.DateTime.UtcNow;
            // RemoteLocalTimeDelta is in seconds and shifts local UTC toward server time. A
            // negative result means the start has passed.
            time = time.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
            return eventStart - time;
        }

        public TimeSpan GetTimeUntilEventEnds()
        {
            //get server time adjusted time
            DateTime time = System.DateTime.UtcNow;
            // Uses the same server-adjusted clock as the start check, so both measures agree.
            time = time.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
            return eventEnd - time;
        }

        /// <summary>
        /// The start is checked first, so countdown takes precedence. A span of exactly zero to the
        /// start counts as Live, and exactly zero to the end counts as Finished.
        /// </summary>
        public EventState GetEventState()
        {
            if (GetTimeUntilEventStarts() > TimeSpan.Zero)
            {
                return EventState.Countdown;
            }
            else if (GetTimeUntilEventEnds() > TimeSpan.Zero)
            {
                return EventState.Live;
            }
            else
            {
                return EventState.Finished;
            }
        }

        public static string FormatTimeSpan(TimeSpan timeSpan)
        {
            // Negative spans, such as an elapsed deadline, are shown as zero seconds.
            if (timeSpan.Ticks < 0)
            {
                return string.Format(ScriptLocalization.Script.Time_Second_Plural, 0);
            }
            // Only the two largest units are shown; for example, 1 day 3 hours 10 minutes shows
            // days and hours, and the minutes are dropped.
            if (timeSpan.Days > 0)
            {
                return string.Format("{0}, {1}", string.Format(ScriptLocalization.Script.Time_Day_Plural, timeSpan.Days), string.Format(ScriptLocalization.Script.Time_Hour_Plural, timeSpan.Hours));
            }
            if (timeSpan.Hours > 0)
            {
                return string.Format("{0}, {1}", string.Format(ScriptLocalization.Script.Time_Hour_Plural, timeSpan.Hours), string.Format(ScriptLocalization.Script.Time_Minute_Plural, timeSpan.Minutes));
            }
            if (timeSpan.Minutes > 0)
            {
                return string.Format("{0}, {1}", string.Format(ScriptLocalization.Script.Time_Minute_Plural, timeSpan.Minutes), string.Format(ScriptLocalization.Script.Time_Second_Plural, timeSpan.Seconds));
            }
            else
            {
                return string.Format(ScriptLocalization.Script.Time_Second_Plural, timeSpan.Seconds);
            }
        }

        public static string FormatTimeSpanWithUnits(TimeSpan timeSpan) {
            // Negative spans are shown as zero seconds in the unit format.
            if (timeSpan.Ticks < 0)
            {
                return string.Format(ScriptLocalization.Script.Time_Second_Unit, 0);
            }            
            // Days are folded into the hour count, e.g. 1 day 3 hours 10 minutes shows 27 hours
            // and 10 minutes.
            if (timeSpan.TotalHours >= 1)
            {
                return string.Format("{0} {1}", string.Format(ScriptLocalization.Script.Time_Hour_Unit, timeSpan.Hours + timeSpan.Days*24), string.Format(ScriptLocalization.Script.Time_Minute_Unit, timeSpan.Minutes));
            }
            // TotalHours is below 1 here, so Days and Hours are zero and only minutes and seconds
            // remain.
            if (timeSpan.Minutes > 0)
            {
                return string.Format("{0} {1}", string.Format(ScriptLocalization.Script.Time_Minute_Unit, timeSpan.Minutes), string.Format(ScriptLocalization.Script.Time_Second_Unit, timeSpan.Seconds));
            }
            else
            {
                return string.Format(ScriptLocalization.Script.Time_Second_Unit, timeSpan.Seconds);
            }
        }
    }

    /// <summary>
    /// Serializable so JsonUtility can fill it. Field names match the JSON keys, and the
    /// initializers give defaults such as 70 and 40 for the unlock thresholds.
    /// </summary>
    [Serializable]
    public class GGEventCustomData {
        public string level_name;
        public string event_type;
        public int shop_unlock_threshold = 70;
        public int gacha_unlock_threshold = 40;
        public string event_icon_sprite_name = string.Empty;
        public string event_teaser_sprite_name = string.Empty;
        public string event_backdrop_sprite_name = string.Empty;
        public string event_localized_name_key = string.Empty;
    }

    /// <summary>
    /// One reward step, holding its zero-based level, cumulative score threshold, reward id and
    /// width in points.
    /// </summary>
    public class GGEventRewardTier {
        public int level;
        public int scoreThreshold;
        public string rewardId;
        public int pointsInTier;

        public GGEventRewardTier(int level, int scoreThreshold, string rewardId, int pointsInTier) {
            this.level = level;
            this.scoreThreshold = scoreThreshold;
            this.rewardId = rewardId;
            this.pointsInTier = pointsInTier;
        }
    }

    /// <summary>
    /// A progress snapshot in which level can equal the tier count once the final tier is complete,
    /// with progress then equal to the span.
    /// </summary>
    public class GGEventProgress {
        public int level;
        public int pointsInCurrentTier;
        public int progressInCurrentTier;
        public string rewardId;
        public GGEventProgress(int level, int pointsInCurrentTier, int progressInCurrentTier, string rewardId) {
            this.level = level;
            this.pointsInCurrentTier = pointsInCurrentTier;
            this.progressInCurrentTier = progressInCurrentTier;
            this.rewardId = rewardId;
        }
    }
}
