/*
 * Turns a backend live event into a competition: the start and end timestamps become UTC times,
 * and the custom data JSON is parsed into GGCompetitionEventData for its level, leaderboard key
 * and rewards. The phase is not stored; it is worked out again on every call from the
 * server-adjusted clock.
 */
using System;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>A live event of custom data event_type "competition": players ranked on a leaderboard.</summary>
    public class GGCompetitionDefinition
    {
        public const string k_eventType = "competition";

        public enum CompetitionState
        {
            Countdown,
            Live,
            Finished
        }

        /// <summary>The custom data JSON as the backend sent it.</summary>
        public readonly string CustomData;
        readonly DateTime m_start;
        readonly DateTime m_end;
        readonly string m_eventId;
        readonly GGCompetitionEventData m_eventData;

        public GGCompetitionDefinition(LiveEventRO liveEventRo)
        {
            // Backend timestamps are Unix seconds; turning both into UTC keeps them comparable
            // with ServerNow.
            m_start = DateTimeOffset.FromUnixTimeSeconds(liveEventRo.StartDateTimestamp).UtcDateTime;
            m_end = DateTimeOffset.FromUnixTimeSeconds(liveEventRo.EndDateTimestamp).UtcDateTime;
            m_eventId = liveEventRo.Name;
            CustomData = liveEventRo.CustomData;
            m_eventData = JsonUtility.FromJson<GGCompetitionEventData>(liveEventRo.CustomData);
        }

        public string GetEventName()
        {
            return m_eventId;
        }

        public string GetLevelId()
        {
            return m_eventData.level_name;
        }

        public GGCompetitionEventData GetEventData()
        {
            return m_eventData;
        }

        public TimeSpan GetTimeUntilEventStarts()
        {
            return m_start - ServerNow();
        }

        public CompetitionState GetCompetitionState()
        {
            // A start exactly at server now gives TimeSpan.Zero, which is not greater than zero,
            // so Countdown is already over; for example, a start of 10:00, a now of 10:00 and an
            // end of 11:00 give Live.
            if (GetTimeUntilEventStarts() > TimeSpan.Zero)
            {
                return CompetitionState.Countdown;
            }
            return m_end > ServerNow() ? CompetitionState.Live : CompetitionState.Finished;
        }

        static DateTime ServerNow()
        {
            // RemoteLocalTimeDelta seconds are added to the device's UTC time, and every phase
            // check goes through here, so they all share one offset.
            return DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
        }
    }

    [Serializable]
    public class GGCompetitionEventData
    {
        public string level_name = string.Empty;
        public string leaderboard_key = string.Empty;
        /// <summary>The reward prefab of each leaderboard place, first place first.</summary>
        public string[] leaderboard_rewards = new string[0];
    }
}
