using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>
    /// Live events and competitions: loads the current one from the backend's live event module,
    /// keeps the player's save data of each event (SaveData_Event, saved with the player data) and
    /// answers what the HUDs ask about them.
    /// </summary>
    public class GGEventManager : Singleton<GGEventManager>
    {
        GGEventDefinition m_currentEvent;
        GGCompetitionDefinition m_currentCompetition;
        bool m_eventLoaded;
        bool m_loading;
        bool m_loadFailed;
        List<SaveData_Event> m_eventSaveData = new List<SaveData_Event>();

        void Awake()
        {
            // Events are kept for the whole run.
            DontDestroyOnLoad(gameObject);
        }

        #region Loading

        /// <summary>
        /// Asks the backend for the current live event. IsEventLoaded tells when the answer (or the
        /// failure) is in.
        /// </summary>
        public void Init()
        {
            m_eventLoaded = false;
            m_loading = true;
            GGServices.GetGameBackendService().GetModule<LiveEventGBSModule>().GetCurrentLiveEvent(OnLiveEventLoaded, OnLiveEventError);
        }

        public bool IsEventLoaded()
        {
            return m_eventLoaded;
        }

        void OnLiveEventLoaded(LiveEventRO liveEvent)
        {
            m_loading = false;
            m_loadFailed = false;
            m_eventLoaded = true;
            m_currentEvent = null;
            m_currentCompetition = null;

            if (liveEvent == null)
            {
                Debug.Log("[Event] No live event");
                return;
            }

            GGEventCustomData customData = JsonUtility.FromJson<GGEventCustomData>(liveEvent.CustomData);
            SaveData_Event save;
            if (customData.event_type == GGCompetitionDefinition.k_eventType)
            {
                m_currentCompetition = new GGCompetitionDefinition(liveEvent);
                save = GetOrCreateSaveData(liveEvent.Name, GGCompetitionDefinition.k_eventType, m_currentCompetition.GetLevelId());
                Debug.Log("[Event] Competition " + liveEvent.Name + " (" + m_currentCompetition.GetCompetitionState() + ")");
            }
            else
            {
                m_currentEvent = new GGEventDefinition(liveEvent);
                save = GetOrCreateSaveData(liveEvent.Name, string.Empty, m_currentEvent.GetLevelId());
                save.m_rewardIds = m_currentEvent.GetRewardsIds();
                save.m_rewardTierSegments = m_currentEvent.GetRewardTierSegments();
                Debug.Log("[Event] Live event " + liveEvent.Name + " (" + m_currentEvent.GetEventState() + ")");
            }
            save.m_eventEndTime = liveEvent.EndDateTimestamp;
        }

        void OnLiveEventError(GameBackendServiceException error)
        {
            m_loading = false;
            m_loadFailed = true;
            m_eventLoaded = true;
            Debug.Log("[Event] Live event not loaded: " + error);
        }

        /// <summary>
        /// After a failed load, the events are asked for again once the backend is back.
        /// </summary>
        void ReloadIfBackendIsBack()
        {
            if (m_loadFailed && !m_loading && BackendAvailable)
            {
                Init();
            }
        }

        static bool BackendAvailable
        {
            get { return GGServices.GetGameBackendService().IsAvailable; }
        }

        #endregion

        #region Save data

        public List<SaveData_Event> GetAllEventSaveData()
        {
            return m_eventSaveData;
        }

        public void SetAllEventSaveData(List<SaveData_Event> saveData)
        {
            m_eventSaveData = saveData ?? new List<SaveData_Event>();
        }

        SaveData_Event FindSaveData(string eventId)
        {
            foreach (SaveData_Event save in m_eventSaveData)
            {
                if (save.m_eventId == eventId)
                {
                    return save;
                }
            }
            return null;
        }

        SaveData_Event GetOrCreateSaveData(string eventId, string eventType, string levelId)
        {
            SaveData_Event save = FindSaveData(eventId);
            if (save == null)
            {
                save = new SaveData_Event();
                save.m_eventId = eventId;
                save.m_eventType = eventType;
                save.m_levelId = levelId;
                m_eventSaveData.Add(save);
            }
            return save;
        }

        /// <summary>
        /// The save data of the current live event (a blank one when there is no event).
        /// </summary>
        public SaveData_Event GetEventSaveDataForCurrentEvent()
        {
            if (m_currentEvent == null)
            {
                return new SaveData_Event();
            }
            return GetOrCreateSaveData(m_currentEvent.GetEventName(), string.Empty, m_currentEvent.GetLevelId());
        }

        SaveData_Event GetSaveDataForCompetition()
        {
            return GetOrCreateSaveData(m_currentCompetition.GetEventName(), GGCompetitionDefinition.k_eventType, m_currentCompetition.GetLevelId());
        }

        /// <summary>
        /// The save data of an event level: the current event's when it is that level, else the
        /// last saved event of that level.
        /// </summary>
        SaveData_Event FindSaveDataForLevel(string levelId)
        {
            if (m_currentEvent != null && m_currentEvent.GetLevelId() == levelId)
            {
                return GetEventSaveDataForCurrentEvent();
            }
            for (int i = m_eventSaveData.Count - 1; i >= 0; i--)
            {
                if (m_eventSaveData[i].m_levelId == levelId)
                {
                    return m_eventSaveData[i];
                }
            }
            return null;
        }

        static void Save()
        {
            GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
        }

        static long NowEpochSeconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)GGServices.GetTimerService().RemoteLocalTimeDelta;
        }

        #endregion

        #region Live event

        public GGEventDefinition GetCurrentEvent()
        {
            return m_currentEvent;
        }

        /// <summary>
        /// An event is on (counting down or live) and the backend can be reached.
        /// </summary>
        public bool DoesCurrentAndActiveEventExist()
        {
            ReloadIfBackendIsBack();
            return m_currentEvent != null && m_currentEvent.GetEventState() != GGEventDefinition.EventState.Finished && BackendAvailable;
        }

        /// <summary>
        /// The backend can't be reached while an event the player knows of has not ended: the
        /// button shows as offline.
        /// </summary>
        public bool ShouldShowEventButtonOffline()
        {
            if (BackendAvailable)
            {
                return false;
            }
            if (m_currentEvent != null)
            {
                return m_currentEvent.GetEventState() != GGEventDefinition.EventState.Finished;
            }
            return HasUnfinishedSaveData(string.Empty);
        }

        bool HasUnfinishedSaveData(string eventType)
        {
            long now = NowEpochSeconds();
            foreach (SaveData_Event save in m_eventSaveData)
            {
                if (save.m_eventType == eventType && save.m_eventEndTime > now)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetCurrentEventCurrency()
        {
            return GetEventSaveDataForCurrentEvent().m_eventCurrency;
        }

        /// <summary>
        /// The player confirmed the event: it is entered and its level loads.
        /// </summary>
        public void EnterEvent()
        {
            if (m_currentEvent == null)
            {
                return;
            }
            SaveData_Event save = GetEventSaveDataForCurrentEvent();
            save.m_entered = true;
            Save();
            GGAnalyticsHelper.SendEventFunnelEvent(m_currentEvent.GetEventName(), "confirm");
            WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(m_currentEvent.GetLevelId(), true);
        }

        public bool HasEventBeenTeased(string levelId)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            return save != null && save.m_teaserShown;
        }

        public void SetLevelToTeaserShown(string levelId)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            if (save != null)
            {
                save.m_teaserShown = true;
                Save();
            }
        }

        public bool HasEventStartPromoBeenShown(string levelId)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            return save != null && save.m_startPromoShown;
        }

        public void SetEventStartPromoShown(string levelId)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            if (save != null)
            {
                save.m_startPromoShown = true;
                Save();
            }
        }

        public bool HasEventBeenStarted(string levelId)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            return save != null && save.m_levelStarted;
        }

        public void AddLevelToStartedList(string levelId)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            if (save != null)
            {
                save.m_levelStarted = true;
                Save();
            }
        }

        /// <summary>
        /// Shows the progress in the current event on the event modal of the level HUD.
        /// </summary>
        public void RefreshEventUI()
        {
            if (m_currentEvent == null || !Singleton<InLevel_UIEventHandler>.Exists)
            {
                return;
            }
            GGEventProgress progress = m_currentEvent.GetEventProgress(GetCurrentEventCurrency());
            if (progress == null)
            {
                return;
            }
            Singleton<InLevel_UIEventHandler>.Instance.LiveEventModal.SetProgress(Mathf.Min(progress.level, m_currentEvent.GetMaxLevel() - 1), progress.progressInCurrentTier, progress.pointsInCurrentTier);
        }

        /// <summary>
        /// The event's timed offer: the gem pack sold during events.
        /// </summary>
        public PremiumCurrencyPackDefinition GetCurrentOffer()
        {
            return PremiumCurrencyPackDefinition.GetTimedEventOffer();
        }

        /// <summary>
        /// Identifies one run of the current event for its timed offer (bought once per run).
        /// </summary>
        public string GetUniqueEventIdForTimedOffer()
        {
            return m_currentEvent.GetEventName() + "_" + m_currentEvent.GetEventEndTimeEpoch();
        }

        /// <summary>
        /// Shows the event-over popup of an ended event the player took part in, once, on the map
        /// or in a level other than an event's (which shows its own end dialog). True when shown.
        /// For a competition the player entered, the competition-over modal opens instead.
        /// </summary>
        public bool CheckForEventOverPopup()
        {
            if (global::Game.InAnEventArea)
            {
                return false;
            }

            long now = NowEpochSeconds();
            foreach (SaveData_Event save in m_eventSaveData)
            {
                if (save.m_eventType != string.Empty || save.m_eventOverPopupShown || save.m_eventEndTime > now)
                {
                    continue;
                }
                if (!save.m_levelStarted && save.m_eventCurrency <= 0)
                {
                    continue;
                }
                if (global::Game.InWorld && Singleton<WorldMap_UIEventHandler>.Exists)
                {
                    save.m_eventOverPopupShown = true;
                    Save();
                    Singleton<WorldMap_UIEventHandler>.Instance.ShowEventOverPopup(save);
                    return true;
                }
                if (global::Game.InLevelOrHome && Singleton<InLevel_UIEventHandler>.Exists)
                {
                    save.m_eventOverPopupShown = true;
                    Save();
                    Singleton<InLevel_UIEventHandler>.Instance.ShowEventOverPopup(save);
                    return true;
                }
                return false;
            }

            if (m_currentCompetition != null && m_currentCompetition.GetCompetitionState() == GGCompetitionDefinition.CompetitionState.Finished)
            {
                SaveData_Event save = GetSaveDataForCompetition();
                if (save.m_entered && !save.m_eventOverPopupShown)
                {
                    save.m_eventOverPopupShown = true;
                    Save();
                    string leaderboardId = m_currentCompetition.GetEventData().leaderboard_key;
                    string eventData = m_currentCompetition.GetEventDataJson();
                    Action onSuccess = () => Debug.Log("[Event] Competition " + save.m_eventId + " rewards collected");
                    if (global::Game.InWorld && Singleton<WorldMap_UIEventHandler>.Exists)
                    {
                        Singleton<WorldMap_UIEventHandler>.Instance.ShowChallengeEventOverPopup(leaderboardId, eventData, onSuccess);
                        return true;
                    }
                    if (Singleton<InLevel_UIEventHandler>.Exists)
                    {
                        Singleton<InLevel_UIEventHandler>.Instance.ShowChallengeEventOverPopup(leaderboardId, eventData, onSuccess);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// In the camp, once per ended event whose over popup the player has seen: the event's
        /// reward items the player reached are shown again as now in the camp.
        /// </summary>
        public void CheckToShowEventDoublePopup()
        {
            if (!global::Game.InAHomeArea || !Singleton<InLevel_UIEventHandler>.Exists)
            {
                return;
            }
            long now = NowEpochSeconds();
            foreach (SaveData_Event save in m_eventSaveData)
            {
                if (save.m_eventType == string.Empty && save.m_eventEndTime <= now && save.m_eventOverPopupShown
                    && !save.m_doubleItemsPopupShown && save.m_eventCurrency > 0)
                {
                    save.m_doubleItemsPopupShown = true;
                    Save();
                    Singleton<InLevel_UIEventHandler>.Instance.ShowEventDoublePopup(save.m_eventId, save.m_rewardIds, save.m_rewardTierSegments, save.m_eventCurrency);
                    return;
                }
            }
        }

        #endregion

        #region Competition

        public GGCompetitionDefinition GetCompetitionDefinition()
        {
            return m_currentCompetition;
        }

        public bool DoesCurrentAndActiveCompetitionExists()
        {
            ReloadIfBackendIsBack();
            return m_currentCompetition != null && m_currentCompetition.GetCompetitionState() != GGCompetitionDefinition.CompetitionState.Finished && BackendAvailable;
        }

        public bool ShouldShowCompetitionEventButtonOffline()
        {
            if (BackendAvailable)
            {
                return false;
            }
            if (m_currentCompetition != null)
            {
                return m_currentCompetition.GetCompetitionState() != GGCompetitionDefinition.CompetitionState.Finished;
            }
            return HasUnfinishedSaveData(GGCompetitionDefinition.k_eventType);
        }

        public bool HasPlayerEnteredCurrentCompetitionEvent()
        {
            return m_currentCompetition != null && GetSaveDataForCompetition().m_entered;
        }

        #endregion
    }
}
