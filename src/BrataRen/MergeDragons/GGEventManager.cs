/*
 * Loads the backend's current live event and uses its custom data event_type to turn it into
 * either a competition or a regular event, never both at once. The player's progress in each event
 * is a SaveData_Event in one list, found by event id and created on first use; every change to it
 * is followed by a save of the whole player data. HUD checks such as
 * DoesCurrentAndActiveEventExist also retry a failed load once the backend can be reached. Until
 * the first load answers, both current definitions are null and every query treats that as no
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>
    /// Loads the current live event or competition from the backend, keeps the player's
    /// SaveData_Event of each (saved with the player data) and answers the HUDs about them.
    /// </summary>
    public class GGEventManager : Singleton<GGEventManager>
    {
        /// <summary>
        /// After each load, at most one of these two is non-null: OnLiveEventLoaded clears both and
        /// then sets the one that matches event_type.
        /// </summary>
        GGEventDefinition m_currentEvent;
        GGCompetitionDefinition m_currentCompetition;
        /// <summary>
        /// m_eventLoaded turns true once any answer arrives, whether an event, no event or an
        /// error. m_loading blocks a second request while one is out. m_loadFailed marks the error
        /// path that ReloadIfBackendIsBack retries.
        /// </summary>
        bool m_eventLoaded;
        bool m_loading;
        bool m_loadFailed;
        /// <summary>
        /// Saved with the player data through Get/SetAllEventSaveData. It holds one entry per event
        /// id, past events included, and the over and double popups scan it.
        /// </summary>
        List<SaveData_Event> m_eventSaveData = new List<SaveData_Event>();

        void Awake()
        {
            // Kept across scene loads, so the loaded event and the save list stay in place while
            // moving between the map and levels.
            DontDestroyOnLoad(gameObject);
        }

        public void Init()
        {
            // Cleared before the request, so IsEventLoaded reports false until this request's
            // answer arrives; m_loading stops ReloadIfBackendIsBack from sending a duplicate
            // request in the meantime.
            m_eventLoaded = false;
            m_loading = true;
            GGServices.GetGameBackendService().GetModule<LiveEventGBSModule>().GetCurrentLiveEvent(OnLiveEventLoaded, OnLiveEventError);
            // The backend keeps the running timed bundle offer beside the live event.
            GameBackend.Call("GetCurrentBundleOffer", null, (JObject i_answer) =>
            {
                Component_NGUI_ManualTimedOffer.CurrentOffer = i_answer["BundleOffer"].ToObject<BundleData>();
                // secondsRemaining is turned into an absolute end time on the device's UTC clock
                // at the moment of the answer; with no offer, the end is set to now.
                Component_NGUI_ManualTimedOffer.CurrentOfferEnd = DateTime.UtcNow.AddSeconds(Component_NGUI_ManualTimedOffer.CurrentOffer != null ? Component_NGUI_ManualTimedOffer.CurrentOffer.secondsRemaining : 0);
            }, null);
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
            // Both definitions are reset first, so an answer without an event clears whatever an
            // earlier load had set.
            m_currentEvent = null;
            m_currentCompetition = null;
            if (liveEvent == null)
            {
                Debug.Log("[Event] No live event");
                return;
            }

            SaveData_Event save;
            // Only event_type is read here; any value other than "competition" takes the regular
            // event path.
            if (JsonUtility.FromJson<GGEventCustomData>(liveEvent.CustomData).event_type == GGCompetitionDefinition.k_eventType)
            {
                m_currentCompetition = new GGCompetitionDefinition(liveEvent);
                save = GetSaveDataForCompetition();
                Debug.Log("[Event] Competition " + liveEvent.Name + " (" + m_currentCompetition.GetCompetitionState() + ")");
            }
            else
            {
                m_currentEvent = new GGEventDefinition(liveEvent);
                save = GetEventSaveDataForCurrentEvent();
                // Reward ids and tier segments are copied into the save;
                // CheckToShowEventDoublePopup later reads them from the save, not from a
                // definition.
                save.m_rewardIds = m_currentEvent.GetRewardsIds();
                save.m_rewardTierSegments = m_currentEvent.GetRewardTierSegments();
                Debug.Log("[Event] Live event " + liveEvent.Name + " (" + m_currentEvent.GetEventState() + ")");
            }
            // The end time is written on every load; the offline buttons and both popups compare
            // it with NowEpochSeconds.
            save.m_eventEndTime = liveEvent.EndDateTimestamp;
        }

        void OnLiveEventError(GameBackendServiceException error)
        {
            m_loading = false;
            m_loadFailed = true;
            // Set to true on failure as well, so callers waiting on IsEventLoaded can go on;
            // m_loadFailed lets the next HUD check retry.
            m_eventLoaded = true;
            Debug.Log("[Event] Live event not loaded: " + error);
        }

        // After a failed load the event is asked for again once the backend is back.
        void ReloadIfBackendIsBack()
        {
            // Retries only after an error, never while a request is out, and only when the backend
            // is reachable; both DoesCurrentAndActive checks call this.
            if (m_loadFailed && !m_loading && BackendAvailable)
            {
                Init();
            }
        }

        static bool BackendAvailable
        {
            get { return GGServices.GetGameBackendService().IsAvailable; }
        }

        #region Save data

        public List<SaveData_Event> GetAllEventSaveData()
        {
            return m_eventSaveData;
        }

        public void SetAllEventSaveData(List<SaveData_Event> saveData)
        {
            // A null list is replaced with an empty one, so later Find, FindLast and Exists calls
            // always have a list.
            m_eventSaveData = saveData ?? new List<SaveData_Event>();
        }

        SaveData_Event GetOrCreateSaveData(string eventId, string eventType, string levelId)
        {
            // Lookup is by event id alone; the type and level are used only when creating, so an
            // existing entry keeps the values it was first given.
            SaveData_Event save = m_eventSaveData.Find(s => s.m_eventId == eventId);
            if (save == null)
            {
                save = new SaveData_Event { m_eventId = eventId, m_eventType = eventType, m_levelId = levelId };
                m_eventSaveData.Add(save);
            }
            return save;
        }

        /// <summary>The current live event's save data (a blank one without an event).</summary>
        public SaveData_Event GetEventSaveDataForCurrentEvent()
        {
            if (m_currentEvent == null)
            {
                // This blank entry is not added to m_eventSaveData, so nothing written to it is
                // kept; reading m_eventCurrency from it gives 0.
                return new SaveData_Event();
            }
            return GetOrCreateSaveData(m_currentEvent.GetEventName(), string.Empty, m_currentEvent.GetLevelId());
        }

        SaveData_Event GetSaveDataForCompetition()
        {
            return GetOrCreateSaveData(m_currentCompetition.GetEventName(), GGCompetitionDefinition.k_eventType, m_currentCompetition.GetLevelId());
        }

        // The current event's save when it plays that level, else the last saved event of that level.
        SaveData_Event FindSaveDataForLevel(string levelId)
        {
            // For the current event's level, an entry is created if missing; for any other level,
            // only an existing entry is returned, or else null.
            if (m_currentEvent != null && m_currentEvent.GetLevelId() == levelId)
            {
                return GetEventSaveDataForCurrentEvent();
            }
            // FindLast takes the most recently added entry, so a level played again in a later
            // event resolves to the newer run.
            return m_eventSaveData.FindLast(s => s.m_levelId == levelId);
        }

        static void Save()
        {
            // Writes all of the player data, which carries the event save list, after each flag or
            // currency change.
            GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
        }

        static long NowEpochSeconds()
        {
            // Unix seconds on the server clock, the unit of m_eventEndTime; the (long) cast drops
            // any fraction of the delta.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)GGServices.GetTimerService().RemoteLocalTimeDelta;
        }

        bool HasUnfinishedSaveData(string eventType)
        {
            long now = NowEpochSeconds();
            // Used when no definition is loaded: any saved event of this type whose end is still
            // ahead counts; for example, an end of 1000 and a now of 900 give true.
            return m_eventSaveData.Exists(s => s.m_eventType == eventType && s.m_eventEndTime > now);
        }

        #endregion

        #region Live event

        public GGEventDefinition GetCurrentEvent()
        {
            return m_currentEvent;
        }

        /// <summary>An event counts down or is live, and the backend can be reached.</summary>
        public bool DoesCurrentAndActiveEventExist()
        {
            ReloadIfBackendIsBack();
            // Calls ReloadIfBackendIsBack first, so polling this from a HUD is what retries a
            // failed load.
            return m_currentEvent != null && m_currentEvent.GetEventState() != GGEventDefinition.EventState.Finished && BackendAvailable;
        }

        /// <summary>The backend is down while an event the player knows of has not ended.</summary>
        public bool ShouldShowEventButtonOffline()
        {
            // With a loaded event, its state decides; without one, the saved end times decide, so
            // the button can appear for an event that was never fetched in this session.
            return !BackendAvailable && (m_currentEvent != null ? m_currentEvent.GetEventState() != GGEventDefinition.EventState.Finished : HasUnfinishedSaveData(string.Empty));
        }

        public int GetCurrentEventCurrency()
        {
            return GetEventSaveDataForCurrentEvent().m_eventCurrency;
        }

        /// <summary>
        /// In the event's level, a tapped pickup of its currency adds its worth (its key in currencyToPrefabNameDict) and
        /// the reward of each tier it reaches comes out on the board; false for any other.
        /// </summary>
        public bool CollectCurrencyPickup(string prefabName)
        {
            // Maps each currency amount to its pickup prefab. It is null outside the event's level
            // or when there is no event, and then the pickup is refused.
            Dictionary<int, string> worths = m_currentEvent != null && global::Game.Instance.CurrentLevel.ID == m_currentEvent.GetLevelId() ? m_currentEvent.currencyToPrefabNameDict : null;
            if (worths == null || !worths.ContainsValue(prefabName))
            {
                return false;
            }
            SaveData_Event save = GetEventSaveDataForCurrentEvent();
            int levelBefore = m_currentEvent.GetEventProgress(save.m_eventCurrency).level;
            // If a prefab appears under several amounts, the first pair the dictionary enumerates
            // gives the amount added.
            save.m_eventCurrency += worths.First(p => p.Value == prefabName).Key;
            // For example, if currency goes from 18 to 23 and that moves the progress level from 2
            // to 3, the rewards GetRewardIdsBetween(2, 3) returns each spawn in a free board cell.
            m_currentEvent.GetRewardIdsBetween(levelBefore, m_currentEvent.GetEventProgress(save.m_eventCurrency).level).ForEach(id => DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(id)));
            Debug.Log("[Event] Collected " + prefabName + ", event currency " + save.m_eventCurrency);
            Save();
            RefreshEventUI();
            return true;
        }

        public void EnterEvent()
        {
            if (m_currentEvent != null)
            {
                Enter(GetEventSaveDataForCurrentEvent(), m_currentEvent.GetLevelId());
            }
        }

        static void Enter(SaveData_Event save, string levelId)
        {
            // The entered flag is saved before the level entry is tried; the competition over
            // modal and HasPlayerEnteredCurrentCompetitionEvent rely on it.
            save.m_entered = true;
            Save();
            GGAnalyticsHelper.SendEventFunnelEvent(save.m_eventId, "confirm");
            WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(levelId, true);
        }

        public bool HasEventBeenTeased(string levelId)
        {
            return HasFlag(levelId, s => s.m_teaserShown);
        }

        public void SetLevelToTeaserShown(string levelId)
        {
            SetFlag(levelId, s => s.m_teaserShown = true);
        }

        public bool HasEventStartPromoBeenShown(string levelId)
        {
            return HasFlag(levelId, s => s.m_startPromoShown);
        }

        public void SetEventStartPromoShown(string levelId)
        {
            SetFlag(levelId, s => s.m_startPromoShown = true);
        }

        public bool HasEventBeenStarted(string levelId)
        {
            return HasFlag(levelId, s => s.m_levelStarted);
        }

        public void AddLevelToStartedList(string levelId)
        {
            SetFlag(levelId, s => s.m_levelStarted = true);
        }

        bool HasFlag(string levelId, Predicate<SaveData_Event> flag)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            // A level with no save entry reads as false for every flag.
            return save != null && flag(save);
        }

        void SetFlag(string levelId, Action<SaveData_Event> set)
        {
            SaveData_Event save = FindSaveDataForLevel(levelId);
            // Without a save entry, the flag is dropped and nothing is saved.
            if (save != null)
            {
                set(save);
                Save();
            }
        }

        /// <summary>Shows the player's progress in the current event on the level HUD's event modal.</summary>
        public void RefreshEventUI()
        {
            if (m_currentEvent == null || !Singleton<InLevel_UIEventHandler>.Exists)
            {
                return;
            }
            GGEventProgress progress = m_currentEvent.GetEventProgress(GetCurrentEventCurrency());
            if (progress != null)
            {
                // The level shown is capped at GetMaxLevel() - 1; for example, with 5 levels, a
                // progress level of 5 is shown as 4, with the tier values passed on unchanged.
                Singleton<InLevel_UIEventHandler>.Instance.LiveEventModal.SetProgress(Mathf.Min(progress.level, m_currentEvent.GetMaxLevel() - 1), progress.progressInCurrentTier, progress.pointsInCurrentTier);
            }
        }

        public PremiumCurrencyPackDefinition GetCurrentOffer()
        {
            return PremiumCurrencyPackDefinition.GetTimedEventOffer();
        }

        /// <summary>One run of the current event; its timed offer is bought once per run.</summary>
        public string GetUniqueEventIdForTimedOffer()
        {
            // Name plus end epoch: a name "X" ending at 5000 gives "X_5000", so a rerun under the
            // same name with a new end gets a new id. Callers need a current event.
            return m_currentEvent.GetEventName() + "_" + m_currentEvent.GetEventEndTimeEpoch();
        }

        /// <summary>
        /// Shows, once, the over popup of an ended event the player took part in (not inside an event
        /// level, which has its own end dialog), or the over modal of an entered, ended competition.
        /// </summary>
        public bool CheckForEventOverPopup()
        {
            if (global::Game.InAnEventArea)
            {
                return false;
            }
            bool onMap = global::Game.InWorld && Singleton<WorldMap_UIEventHandler>.Exists;
            bool inLevel = global::Game.InLevelOrHome && Singleton<InLevel_UIEventHandler>.Exists;
            if (!onMap && !inLevel)
            {
                return false;
            }

            long now = NowEpochSeconds();
            // Only regular events (empty type) that the player started or earned currency in
            // qualify; Find takes the first one in list order, so each call shows at most one
            // popup.
            SaveData_Event ended = m_eventSaveData.Find(s => s.m_eventType == string.Empty && !s.m_eventOverPopupShown
                && s.m_eventEndTime <= now && (s.m_levelStarted || s.m_eventCurrency > 0));
            if (ended != null)
            {
                // The flag is set and saved before the popup is shown, so the same event's popup
                // is not offered again on a later call.
                ended.m_eventOverPopupShown = true;
                Save();
                if (onMap)
                {
                    Singleton<WorldMap_UIEventHandler>.Instance.ShowEventOverPopup(ended);
                }
                else
                {
                    Singleton<InLevel_UIEventHandler>.Instance.ShowEventOverPopup(ended);
                }
                return true;
            }

            // Reached only when no regular event popup was due. The competition modal needs the
            // loaded competition to be Finished, so a competition that a later load no longer
            // returns gets no modal.
            if (m_currentCompetition == null || m_currentCompetition.GetCompetitionState() != GGCompetitionDefinition.CompetitionState.Finished)
            {
                return false;
            }
            SaveData_Event save = GetSaveDataForCompetition();
            if (!save.m_entered || save.m_eventOverPopupShown)
            {
                return false;
            }
            save.m_eventOverPopupShown = true;
            Save();
            string leaderboardId = m_currentCompetition.GetEventData().leaderboard_key;
            if (onMap)
            {
                // The custom data JSON is passed along unparsed for the modal to read.
                Singleton<WorldMap_UIEventHandler>.Instance.ShowChallengeEventOverPopup(leaderboardId, m_currentCompetition.CustomData, null);
            }
            else
            {
                Singleton<InLevel_UIEventHandler>.Instance.ShowChallengeEventOverPopup(leaderboardId, m_currentCompetition.CustomData, null);
            }
            return true;
        }

        /// <summary>
        /// In the camp, once per ended event whose over popup was seen, shows the reward items the
        /// player reached again.
        /// </summary>
        public void CheckToShowEventDoublePopup()
        {
            if (!global::Game.InAHomeArea || !Singleton<InLevel_UIEventHandler>.Exists)
            {
                return;
            }
            long now = NowEpochSeconds();
            // Needs m_eventOverPopupShown, so this popup only ever follows the same event's over
            // popup, and an event with zero currency never gets it.
            SaveData_Event save = m_eventSaveData.Find(s => s.m_eventType == string.Empty && s.m_eventEndTime <= now
                && s.m_eventOverPopupShown && !s.m_doubleItemsPopupShown && s.m_eventCurrency > 0);
            if (save != null)
            {
                // Marked and saved first, so each event's double popup is shown only once.
                save.m_doubleItemsPopupShown = true;
                Save();
                Singleton<InLevel_UIEventHandler>.Instance.ShowEventDoublePopup(save.m_eventId, save.m_rewardIds, save.m_rewardTierSegments, save.m_eventCurrency);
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
            // Mirrors the live event check for the competition; a competition in Countdown counts
            // as active.
            return m_currentCompetition != null && m_currentCompetition.GetCompetitionState() != GGCompetitionDefinition.CompetitionState.Finished && BackendAvailable;
        }

        public bool ShouldShowCompetitionEventButtonOffline()
        {
            // Saved competitions are matched by the "competition" type that
            // GetSaveDataForCompetition writes when creating them.
            return !BackendAvailable && (m_currentCompetition != null ? m_currentCompetition.GetCompetitionState() != GGCompetitionDefinition.CompetitionState.Finished : HasUnfinishedSaveData(GGCompetitionDefinition.k_eventType));
        }

        public void EnterCompetition()
        {
            if (m_currentCompetition != null)
            {
                Enter(GetSaveDataForCompetition(), m_currentCompetition.GetLevelId());
            }
        }

        public bool HasPlayerEnteredCurrentCompetitionEvent()
        {
            // GetSaveDataForCompetition creates the entry if it is missing, so asking this adds a
            // save record for the competition.
            return m_currentCompetition != null && GetSaveDataForCompetition().m_entered;
        }

        #endregion
    }
}
