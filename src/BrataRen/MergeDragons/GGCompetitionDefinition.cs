using System;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>
    /// A competition: a live event (custom data event_type "competition") whose players are ranked
    /// on a leaderboard by their score in its level.
    /// </summary>
    public class GGCompetitionDefinition
    {
        public const string k_eventType = "competition";

        public enum CompetitionState
        {
            Countdown,
            Live,
            Finished
        }

        readonly DateTime m_start;
        readonly DateTime m_end;
        readonly string m_eventId;
        readonly GGCompetitionEventData m_eventData;
        readonly string m_customData;

        public GGCompetitionDefinition(LiveEventRO liveEventRo)
        {
            m_start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(liveEventRo.StartDateTimestamp);
            m_end = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(liveEventRo.EndDateTimestamp);
            m_eventId = liveEventRo.Name;
            m_customData = liveEventRo.CustomData;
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

        /// <summary>
        /// The custom data as the backend sent it (JSON).
        /// </summary>
        public string GetEventDataJson()
        {
            return m_customData;
        }

        public DateTime GetEventEndTime()
        {
            return m_end;
        }

        public TimeSpan GetTimeUntilEventStarts()
        {
            return m_start - ServerNow();
        }

        public TimeSpan GetTimeUntilEventEnds()
        {
            return m_end - ServerNow();
        }

        public CompetitionState GetCompetitionState()
        {
            if (GetTimeUntilEventStarts() > TimeSpan.Zero)
            {
                return CompetitionState.Countdown;
            }
            if (GetTimeUntilEventEnds() > TimeSpan.Zero)
            {
                return CompetitionState.Live;
            }
            return CompetitionState.Finished;
        }

        static DateTime ServerNow()
        {
            return DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
        }
    }

    [Serializable]
    public class GGCompetitionEventData
    {
        public string level_name = string.Empty;
        public string event_type = string.Empty;
        public string leaderboard_key = string.Empty;
        /// <summary>
        /// The reward prefab of each leaderboard place, first place first.
        /// </summary>
        public string[] leaderboard_rewards = new string[0];
    }
}
