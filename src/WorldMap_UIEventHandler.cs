/*
 * Runs the world map HUD: it keeps the star count, mastery HUD, rate button, event button and
 * competition button matched to game state, and opens the right modal when a HUD button is
 * pressed. Start subscribes the rating prompt delegate, refreshes each HUD element once, checks
 * for an event teaser, and starts a coroutine that ticks once a second. On each tick the coroutine
 * repeats the teaser check, asks the event manager about an event-over popup, and re-initialises
 * the event or competition button when that button is offline and the backend service reports
 * available. Event and competition clicks branch on the state the event manager reports
 * (countdown, live, finished) to pick a teaser, a progress modal or an over message. Most other
 * public methods are thin entry points that show one serialized modal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.BrataRen.Game.EventsKind2;
using BrataRen.MergeDragons.Components;
using BrataRen.MergeDragons.Components.GGCompetition;
using I2.Loc;

////////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////////

public class WorldMap_UIEventHandler : Singleton<WorldMap_UIEventHandler>
{
	/// <summary>
	/// Holds the static ShowRateAppModal as the delegate instance that Start adds to UniRate's
	/// rating prompt event.
	/// </summary>
	private UniRate.OnPromptedForRatingDelegate m_ratingDelegate = ShowRateAppModal;

	//////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////

	public UIWidget hudContainer;
	public UIWidget levelInfoContainer;

	public Component_NGUI_ModalBoughtGems BoughtGemsModal;
	public Component_NGUI_UITransition SettingsDialogTransitioner;
	public Modal_CloudSaveSettings CloudSaveSettings;
	public Modal_CloudSaveFound CloudSaveFoundDialog;
	public Modal_CloudSaveUploadChoice CloudSaveUploadChoiceDialog;
	public Modal_EventEntry EventTeaserDialog;
	public Modal_TimedBundle ModalTimedBundle;

	public Component_NGUI_LevelInfoPanel LevelInfoPanelScript;
	public UIWidget LevelInfoPanel;
	public UIWidget LevelInfoPanelBackground;
	public Component_NGUI_ModalRateApp Modal_RateApp;
	public GameObject RateButtonObj;
	
	public WorldMapLocation Location_Home;
	/// <summary>
	/// Its activeSelf is the gate CampButtonClicked uses to decide whether the camp can be entered.
	/// </summary>
	public GameObject CampLevelMarker;
	public GameObject CampLevelArrow;
	/// <summary>
	/// Toggled by ToggleCampLevelButtonArrow and switched off on every camp button press.
	/// </summary>
	public GameObject CampUIButtonArrow;
	public GameObject LoadTransitionScreen;
	public UILabel LoadTransitionLabel;

	public UILabel Label_StarCount;

	public GameObject ChaliceObj, rewardedVideoButton, levelLootChest;

	/// <summary>
	/// Shown or hidden by UpdateDebugState from the DEBUG camera flags.
	/// </summary>
	public UILabel Label_Debug_CameraText;
	public UILabel Label_Debug_CameraState;
	
	public WorldMapLocation EzrasLevel;
	public GameObject EzrasLevelArrow;
	public GameObject PremiumMenu_Menu;


	public NGUI_TomeTipDialog TomeTipWindowComponent;

	public Component_NGUI_ModalDailyPassConfirm Modal_DailyPassConfirm;
	public Component_NGUI_ModalCollectDailyGems Modal_CollectDailyGems;
	public GameObject DailyPassHudButton;

	public EventButton EventButton;
	public Component_NGUI_ModalLiveEvent LiveEventModal;
	public Component_NGUI_ModalLiveEvent_EventOver LiveEventModal_EventOver;

	public Component_NGUI_ModalCompetitionEnter CompetitionEnterModal;
	public GGCompetitionLeaderboardModal CompetitionLeaderboardModal;

	public CompetitionEventButton CompetitionEventButton;
	public Component_NGUI_ModalCompetitionSetName CompetitionSetNameModal;

	public Component_NGUI_ModalCompetitionOver CompetitionOverModal;

	public Component_NGUI_ModalChallengeWelcome CompetitionWelcome;

	public Component_NGUI_MasteryHUD Component_NGUI_MasteryHUD;
	public Component_NGUI_ModalMastery Component_NGUI_ModalMastery;
	/// <summary>
	/// Active only while the new dragon sleeping flag is off, which is the opposite of the mastery
	/// HUD and sleep timer.
	/// </summary>
	public GameObject OldStarCountContainer;

	public Component_NGUI_DragonSleepTimer Component_NGUI_DragonSleepTimer;
	/// <summary>
	/// Re-initialised with false by UpdateStarCount each time it runs with the new sleeping flag
	/// on.
	/// </summary>
	public GGDragonSleepingController GGDragonSleepingController;

	public Component_NGUI_EditCampProfile ModalEditCamp;

	public Modal_CRMCodeRedeemPopup CRMCodeRedeemPopup;

	public Component_VictoryPopup victoryPopup;
	public GGCinematicController GGCinematicController;

	public GGEzraHud ezraHud;

	public Component_NGUI_ManualTimedOffer Component_NGUI_ManualTimedOffer;

	//////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////

	public void Start()
	{
		// Adds m_ratingDelegate only while UniRate's RatingDelegateSet is false; nothing in this
		// class sets that flag.
		if(!UniRate.Instance.RatingDelegateSet)
		{
			UniRate.Instance.OnPromptedForRating += m_ratingDelegate;
		}
		// Every HUD element is refreshed from current state before the teaser check and before the
		// poll starts.
		UpdateStarCount();
		UpdateRateButtonState();
		UpdateDebugState();
		UpdateEventButton();
		UpdateCompetitionEventButton();
		
		// Runs the teaser check at once instead of waiting for the first poll tick, which comes
		// one second later.
		CheckToShowEventTeasers();

		// The coroutine loop has no exit, so it keeps running for as long as Unity keeps this
		// component's coroutines alive.
		StartCoroutine(this.PollForReconnection());

		Component_NGUI_ManualTimedOffer.Init();
	}

	//////////////////////////////////////////////////////////////
	////---- Update State ----////
	//////////////////////////////////////////////////////////////

	public void UpdateUI()
	{
		// Refreshes only the star count and the rate button; the event buttons are refreshed by
		// the poll or by direct calls.
		UpdateStarCount();

		UpdateRateButtonState();
	}

    private void UpdateDebugState()
    {
        // Each debug label's GameObject is active exactly when its DEBUG flag is true.
        Singleton<WorldMap_UIEventHandler>.Instance.Label_Debug_CameraText.gameObject.SetActive(DEBUG.CameraDebugCoordsEnabled);
        Singleton<WorldMap_UIEventHandler>.Instance.Label_Debug_CameraState.gameObject.SetActive(DEBUG.CameraDebugStateEnabled);
    }

	public void ShowEditCampPopup()
	{
		// Returns without opening anything when the friend service reports the social module
		// disabled.
		if (false == GGServices.GetFriendService().IsSocialModuleEnabled())
			return;
		
		this.ModalEditCamp.gameObject.SetActive (true); 
		// Prefills the edit camp modal with the camp name and profile picture URL from the friend
		// service's user model, passing null as the second argument and false as the last.
		this.ModalEditCamp.Init (GGServices.GetFriendService().GetMyUserModel().CampName, null, GGServices.GetFriendService().GetMyUserModel().ProfilePicUrl, false);
	}

	public void ShowCRMCodeRedeemPopup()
	{
		this.CRMCodeRedeemPopup.Show();
	}

	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////

	public void ShowMasteryInfoPanel()
	{
		int currentLevel, starsThisLevel, starsNeeded;
		// The out parameters come back in the order level, starsNeeded, starsThisLevel, which
		// differs from the order Init takes them. When editing, match the arguments by name, not
		// by position.
		SleepingTimeData.GetMasteryLevelDataFromStarCount (LevelDataManager.TotalStarsEarned, out currentLevel, out starsNeeded, out starsThisLevel);

		// Despite its name, nextLevel holds a base work capacity for the current total star count
		// and config variant, not a level number.
		int nextLevel = SleepingTimeData.GetBaseWorkCapacityAtStarCount (LevelDataManager.TotalStarsEarned, MergeDragonsAppConfig.GetWorkCapacityVariant ());

		// The four-argument Init opens the info view; ShowMasteryLevelUp uses the five-argument
		// overload with before and after capacities.
		this.Component_NGUI_ModalMastery.Init (currentLevel, starsThisLevel, starsNeeded, nextLevel);
		Component_NGUI_ModalMastery.GetComponent<Component_NGUI_UITransition> ().Show();
	}

	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////

	public void ShowMasteryLevelUp ()
	{
		int newLevel, starsThisLevel, starsNeeded;
		// newLevel is the mastery level that the current total star count maps to.
		SleepingTimeData.GetMasteryLevelDataFromStarCount (LevelDataManager.TotalStarsEarned, out newLevel, out starsNeeded, out starsThisLevel);

		// Capacities are looked up for newLevel - 1 and newLevel with the same variant. For
		// example, newLevel 3 compares the capacity at level 2 with the capacity at level 3, and
		// newLevel 0 asks for level -1.
		int levelAmountPrevious = SleepingTimeData.GetBaseWorkCapacityAtMasteryLevel (newLevel - 1, MergeDragonsAppConfig.GetWorkCapacityVariant ());
		int levelAmountNew = SleepingTimeData.GetBaseWorkCapacityAtMasteryLevel (newLevel, MergeDragonsAppConfig.GetWorkCapacityVariant ());

		this.Component_NGUI_ModalMastery.Init (newLevel, starsThisLevel, starsNeeded, levelAmountPrevious, levelAmountNew);
		Component_NGUI_ModalMastery.GetComponent<Component_NGUI_UITransition> ().Show();
	}
	//////////////////////////////////////////////////////////////
	////---- Events (Calls) ----////
	//////////////////////////////////////////////////////////////

	private bool IsChaliceUnderThreshold(int valueCurrent)
	{
		// Inclusive threshold: 3 gives true and 4 gives false.
		return (valueCurrent <= 3);
	}

	////////////////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////////////////

	public void ToggleCampLevelButtonArrow(bool on)
	{
		CampUIButtonArrow.SetActive(on);
	}

	private void UpdateStarCount()
	{
		// The label shows the raw total of stars earned, with no formatting.
		Label_StarCount.text = LevelDataManager.TotalStarsEarned.ToString();
		// The mastery HUD and the sleep timer need both the new sleeping flag and an unlocked
		// camp, while the old container depends only on the flag. So with the flag on and the camp
		// locked, none of the three is visible.
		this.Component_NGUI_MasteryHUD.gameObject.SetActive(MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE
			&& Game.Instance.IsCampUnlocked());
		this.OldStarCountContainer.SetActive(!MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE);
		this.Component_NGUI_DragonSleepTimer.gameObject.SetActive (MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE
			&& Game.Instance.IsCampUnlocked());

		if (MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE)
		{
			// Runs on every call with the flag on, including calls from Start and from UpdateUI.
			GGDragonSleepingController.Init (false);
		}
	}

	////////////////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////////////////

	public void Event_StarCountPressed()
	{
		// Analytics is sent before the modal opens.
		GGAnalyticsHelper.SendUIEvent ("HUD", "StarCount");

		string message = I2.Loc.ScriptLocalization.Script.Dialog_LevelStarsEarned_Body;
		// The placeholders are filled with Replace instead of string.Format, so stray braces in a
		// translation cannot throw. For example, "{0} of {1}" with 12 earned and 45 possible
		// becomes "12 of 45".
		message = message.Replace ("{0}", LevelDataManager.TotalStarsEarned.ToString());
		message = message.Replace ("{1}", LevelDataManager.TotalStarsPossible.ToString());
		GuiManager.ShowModal_1Button (I2.Loc.ScriptLocalization.Script.Dialog_LevelStarsEarned_Title, message , I2.Loc.ScriptLocalization.Script.Button_Okay, true, "Tutorial_GoalStar");
	}

	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////

	public void UpdateRateButtonState()
	{
		// If the user has declined any app-store's rate prompt for ANY version, turn off the button permanently.
		if(UniRate.Instance.declinedAnyVersion)
		{
			this.RateButtonObj.SetActive(false);
		}
		else if(UniRate.Instance.ratedThisVersion == false && UniRate.Instance.waitingByRemindLater)
		{
			// Shown only when this version is unrated and UniRate is waiting after a remind-later.
			// Unrated with remind-later false stays hidden.
			this.RateButtonObj.SetActive(true);
		}
		else
		{
			// Every other case is hidden, including a version that has already been rated.
			this.RateButtonObj.SetActive(false);
		}
	}

	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////

	public void HideRateButton()
	{
		// Hides the button without conditions; a later UpdateRateButtonState or UpdateUI can show
		// it again.
		this.RateButtonObj.SetActive(false);
	}

	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////

	public void UnlockAllLevelsButtonClicked()
	{
		// Toggle unlocked levels.
		DEBUG.UnlockAllLevels = !DEBUG.UnlockAllLevels;
		
		// Update/show map locations.
		Singleton<WorldMapManager>.Instance.DEBUG_SHOW_ALL_LOCATIONS();
	}

	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////
    public void TestPurchaseButtonClicked()
    {
        // Debug entry that routes a test purchase through the console commands singleton.
        Singleton<ConsoleCommands>.Instance.TestPurchase();
    }


	//--------------------------------------------------------------
	// Rate on App Store
	//--------------------------------------------------------------

	public static void ShowRateAppModal()
	{
		//-- Don't show if there are any modals on screen
		if(Game.NumModalsShowingOnWorldMap > 0) return;

		//-- Don't show if this version was already rated (for some reason)
		if(UniRate.Instance.ratedThisVersion)
		{
			// Debug builds report the error and then fall through to show the modal anyway;
			// shipping builds return here.
			GuiManager.ErrorMessage("This version has already been rated, but something requested showing the Rate Modal.");

			//-- Exit only on shipping
			if(!Debug.isDebugBuild) return;
		}

		//-- Show modal
		Singleton<WorldMap_UIEventHandler>.Instance.Modal_RateApp.Show();
	}

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------

	//-- Called by Unity
	public void RateButtonClicked()
	{
		//-- Don't show if this version was already rated (for some reason)
		if(UniRate.Instance.ratedThisVersion)
		{
			GuiManager.ErrorMessage("This version has already been rated, but somehow the Rate Button was clicked in the World HUD.");

			//-- Exit only on shipping
			if(!Debug.isDebugBuild) return;
		}

		// On a debug build with this version already rated, the error is raised twice, once above
		// and once inside ShowRateAppModal. That call can still return early if any modal is
		// showing on the world map.
		WorldMap_UIEventHandler.ShowRateAppModal();
	}





	//////////////////////////////////////////////////////////////
	////---- Events (Calls) ----////
	//////////////////////////////////////////////////////////////

	public void CampButtonClicked()
	{
		//-- Go to camp if available.
		if(CampLevelMarker.activeSelf)
		{
			// Enters the home location through the map manager, as if the player had clicked its
			// map marker.
			Singleton<WorldMapManager>.Instance.LevelClicked(Location_Home);
		}
		else
		{
			// When the camp marker is inactive, a one-button failure dialog is shown instead.
			GuiManager.ShowModal_1Button(I2.Loc.ScriptLocalization.Script.Dialog_CampButtonFail_Title, I2.Loc.ScriptLocalization.Script.Dialog_CampButtonFail_Body);
		}

		// The arrow is hidden in both branches, whether or not the camp opened.
		CampUIButtonArrow.SetActive(false);
	}

	////////////////////////////////////////////////////////////////////////////
	
	public void SettingsButtonClicked()
	{
		SettingsDialogTransitioner.Show();
	}

	public void CloudButtonClicked()
	{
        CloudSaveSettings.Show();
    }

	public void EventButtonClicked()
	{
		// Clicks on an offline button are ignored; the poll re-initialises the button once the
		// backend is available.
		if (EventButton.GetIsOffline())
		{
			return;
		}

		var currentEvent = Singleton<GGEventManager>.Instance.GetCurrentEvent();
		// With no current event, nothing is sent or shown.
		if (currentEvent == null)
		{
			return;
		}

		// The "click" funnel event is sent for every state before the state-specific one.
		GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventName(), "click");

		switch (currentEvent.GetEventState())
		{
            case GGEventDefinition.EventState.Countdown:
				GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventName(), "pre_event");
				// The countdown teaser gets no enter or cancel callbacks, and its time text is the
				// formatted time until the event starts.
				ShowEventTeaser(GGEventDefinition.EventName, true, GGEventDefinition.FormatTimeSpan(currentEvent.GetTimeUntilEventStarts()), null, null, currentEvent.GetEventTeaserSpriteName());
                break;
            case GGEventDefinition.EventState.Live:
                // The modal receives the time left as TimeSpan ticks.
                LiveEventModal.Init(GGEventDefinition.EventName, currentEvent.GetTimeUntilEventEnds().Ticks,
                    currentEvent.GetResourceId(), currentEvent.GetRewardsIds(),
                    currentEvent.GetRewardTierSegments());
                GGEventProgress eventProgress = currentEvent.GetEventProgress(Singleton<GGEventManager>.Instance.GetCurrentEventCurrency());
                // The level is clamped to one below the max level. For example, with max level 10
                // and progress level 10, the modal shows level 9.
                LiveEventModal.SetProgress(Mathf.Min(eventProgress.level, currentEvent.GetMaxLevel() - 1),
                    eventProgress.progressInCurrentTier, eventProgress.pointsInCurrentTier);
                // Confirming calls the event manager's EnterEvent; cancelling only records
                // analytics through EventConfirmationCancelled.
                LiveEventModal.Show(true, Singleton<GGEventManager>.Instance.EnterEvent, EventConfirmationCancelled);
                break;
            case GGEventDefinition.EventState.Finished:
				GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventName(), "over");
                // A finished event gets a generic one-button popup whose title is built from the
                // event name.
                GuiManager.ShowModal_1Button(string.Format(ScriptLocalization.Script.Event_Title, GGEventDefinition.EventName),
                    ScriptLocalization.Script.Event_Event_Over_Popup_Desc, ScriptLocalization.Script.Button_Okay);
                break;
        }
    }

	public void ShowEventTeaser(string eventName, bool isTeaser, string timeRemaining, Action enterLevelCallback, Action cancelCallback, string spriteName)
	{
		EventTeaserDialog.Show(eventName, isTeaser, timeRemaining, enterLevelCallback, cancelCallback, spriteName);
	}

	private void EventConfirmationCancelled()
	{
		// Reads the current event again, so it needs the event manager to still return one when
		// cancel fires.
		GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventName(), "confirm_cancel");
	}

	private IEnumerator PollForReconnection()
	{
		while(true)
		{
			// The wait comes first, so the first tick runs one second after Start.
			yield return new WaitForSeconds(1.0f);

			// Repeated every second, this check opens each teaser or start promo only once per
			// level id, because it sets the manager's shown flag before showing.
			CheckToShowEventTeasers();
			Singleton<GGEventManager>.Instance.CheckForEventOverPopup();

			// Re-initialises a button only while it is offline and the backend is available;
			// online buttons are left alone.
			if (this.EventButton.GetIsOffline() && GGServices.GetGameBackendService().IsAvailable)
			{
				UpdateEventButton();
			}

			if (this.CompetitionEventButton.GetIsOffline() && GGServices.GetGameBackendService().IsAvailable)
			{
				UpdateCompetitionEventButton();
			}
		}
	}

	public void UpdateEventButton()
	{
		// currentEvent is fetched before the existence check, but it is used only in the first
		// branch.
		var currentEvent = Singleton<GGEventManager>.Instance.GetCurrentEvent();
		if (Singleton<GGEventManager>.Instance.DoesCurrentAndActiveEventExist())
		{
			GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventName(), "visible");
			this.EventButton.Init(currentEvent);
		}

		else if (Singleton<GGEventManager>.Instance.ShouldShowEventButtonOffline())
		{
			this.EventButton.SetOffline(true);
		}

		else
		{
			// Hides the event button's parent object, whereas the competition path hides the
			// button's own GameObject.
			this.EventButton.transform.parent.gameObject.SetActive(false);
		}
	}

	public void UpdateCompetitionEventButton()
	{
		if (Singleton<GGEventManager>.Instance.DoesCurrentAndActiveCompetitionExists())
		{
			GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCompetitionDefinition().GetEventName(), "visible");
			this.CompetitionEventButton.Init (Singleton<GGEventManager>.Instance.GetCompetitionDefinition());
		}

		else if (Singleton<GGEventManager>.Instance.ShouldShowCompetitionEventButtonOffline())
		{
			this.CompetitionEventButton.SetOffline(true);
		}

		else
		{
			this.CompetitionEventButton.gameObject.SetActive(false);
		}
	}

	public void ShowEventOverPopup(SaveData_Event eventSaveData)
	{
		// Init runs before the transition shows the modal, so the modal already holds the event's
		// save data when it appears.
		LiveEventModal_EventOver.InitEventEnd(eventSaveData);
		LiveEventModal_EventOver.transitioner.Show();
	}

	public void ShowChallengeEventOverPopup(string leaderboardId, string eventData, Action onSuccess)
	{
		// The over modal is given its callback first, then the leaderboard is shown for the same
		// id.
		CompetitionOverModal.Init(leaderboardId, eventData, onSuccess);
		CompetitionLeaderboardModal.Show(leaderboardId);
	}

	private void CheckToShowEventTeasers()
	{
		// With no current active event, the check returns without looking at any state.
		if (!Singleton<GGEventManager>.Instance.DoesCurrentAndActiveEventExist())
		{
			return;
		}

		GGEventDefinition eventDefinition = Singleton<GGEventManager>.Instance.GetCurrentEvent();
		switch (eventDefinition.GetEventState())
		{
			case GGEventDefinition.EventState.Countdown:
			{
				if (!Singleton<GGEventManager>.Instance.HasEventBeenTeased(eventDefinition.GetLevelId()))
				{
					// The flag is set before the teaser is shown, so the next poll tick already
					// sees it as teased.
					Singleton<GGEventManager>.Instance.SetLevelToTeaserShown(eventDefinition.GetLevelId());
					GGAnalyticsHelper.SendEventFunnelEvent(Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventName(), "pre_event");
					ShowEventTeaser(GGEventDefinition.EventName, true, GGEventDefinition.FormatTimeSpan(eventDefinition.GetTimeUntilEventStarts()), null, null, eventDefinition.GetEventTeaserSpriteName());
				}
				break;
			}
			case GGEventDefinition.EventState.Live:
			{
				// The live promo uses its own flag, separate from the teaser flag, so one level id
				// can show both a countdown teaser and a start promo.
				if (!Singleton<GGEventManager>.Instance.HasEventStartPromoBeenShown(eventDefinition.GetLevelId()))
				{
					Singleton<GGEventManager>.Instance.SetEventStartPromoShown(eventDefinition.GetLevelId());
					// Same modal setup as the live branch of EventButtonClicked, including the
					// level clamp and the callbacks.
					LiveEventModal.Init(GGEventDefinition.EventName, eventDefinition.GetTimeUntilEventEnds().Ticks,
					eventDefinition.GetResourceId(), eventDefinition.GetRewardsIds(), eventDefinition.GetRewardTierSegments());
					GGEventProgress eventProgress = eventDefinition.GetEventProgress(Singleton<GGEventManager>.Instance.GetCurrentEventCurrency());
					LiveEventModal.SetProgress(Mathf.Min(eventProgress.level, eventDefinition.GetMaxLevel() - 1), eventProgress.progressInCurrentTier, eventProgress.pointsInCurrentTier);
					LiveEventModal.Show(true, Singleton<GGEventManager>.Instance.EnterEvent, EventConfirmationCancelled);
				}
				break;
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////////////////

	#region WorldMap debug specific methods
	public void SkipToLastLevelButtonClicked()
	{
		// Debug entry that moves the map to the highest unlocked level.
		Singleton<WorldMapManager>.Instance.JumpToHighestUnlockedLevel();
	}
	
	/**
	 * Method to delete all the player's saved data
	 * */
	public void DeleteSavesButtonClicked()
	{
		// Debug entry that deletes every save through SaveLoad.
		SaveLoad.DELETE_ALL_SAVES();
	}
	#endregion

	public void WatchRewardedVideoButtonClicked()
	{
		
	}
	
	private void WatchRewardedVideoConfirmed()
	{

	}
	
	private void WatchRewardedVideoCancelled()
	{
		// Records a "cancel" step in the rewarded funnel under "chalice".
		GGAnalyticsHelper.SendRewardedFunnelEvent("chalice", "cancel");
	}

    //////////////////////////////////////

	public void ShowTimedBundle(BundleData bundleData)
    {
		// Passes the bundle data straight to the timed bundle modal.
		ModalTimedBundle.Show(bundleData);
    }

	public void ShowCloudSaveFoundDialog(GGCloudSaveMismatch mismatch)
	{
		// Both cloud save dialogs receive the same mismatch object from their caller.
		CloudSaveFoundDialog.Show(mismatch);
	}

	public void ShowCloudSaveUploadChoiceDialog(GGCloudSaveMismatch mismatch)
	{
		CloudSaveUploadChoiceDialog.Show(mismatch);
	}

	public void ShowForPremiumCurrencySubscription(PremiumCurrencyPackDefinition def)
	{
		// Opens the daily pass confirm modal in its subscription mode for the given pack.
		Modal_DailyPassConfirm.ShowForSubscription(def);
	}

	public void CompetitionEventButtonClicked()
	{
		// Clicks on an offline competition button are ignored, the same as for the event button.
		if(CompetitionEventButton.GetIsOffline())
		{
			return;
		}

		var currentEvent = Singleton<GGEventManager>.Instance.GetCompetitionDefinition();
		if (currentEvent == null)
		{
			return;
		}

		// Unlike EventButtonClicked, which calls GetCurrentEvent again, this reuses the fetched
		// definition for every funnel event.
		GGAnalyticsHelper.SendEventFunnelEvent(currentEvent.GetEventName(), "click");

		switch (currentEvent.GetCompetitionState())
		{
		case GGCompetitionDefinition.CompetitionState.Countdown:
			// The countdown teaser uses a fixed sprite name and gets no enter or cancel callbacks.
			GGAnalyticsHelper.SendEventFunnelEvent(currentEvent.GetEventName(), "pre_event");
			//Temporarly hard-coding event name
			ShowEventTeaser(ScriptLocalization.Script.Competition_Dec_2017_Name, true, GGEventDefinition.FormatTimeSpan(currentEvent.GetTimeUntilEventStarts()), null, null, "ancient_games_teaser");
			break;
		case GGCompetitionDefinition.CompetitionState.Live:
			// Players who have not entered this competition yet see the welcome modal; entered
			// players see the enter modal with the leaderboard.
			if(!Singleton<GGEventManager>.Instance.HasPlayerEnteredCurrentCompetitionEvent())
			{
				// Only Init is called here, with the leaderboard rewards from the competition's
				// event data.
				CompetitionWelcome.Init(Singleton<GGEventManager>.Instance.GetCompetitionDefinition().GetEventData().leaderboard_rewards);
			}
			else
			{
				CompetitionEnterModal.Show();
				// The leaderboard opens for the leaderboard_key from the competition's event data.
				CompetitionLeaderboardModal.Show(currentEvent.GetEventData().leaderboard_key);
			}
			break;
		case GGCompetitionDefinition.CompetitionState.Finished:
			// A finished competition only sends analytics and shows no popup, unlike a finished
			// event.
			GGAnalyticsHelper.SendEventFunnelEvent(currentEvent.GetEventName(), "over");
			break;
		}
	}

	public void ShowCompetitionSetNameModal()
	{
		CompetitionSetNameModal.Show();
	}

	public void CloseCompetitionModal()
	{
		// Both GameObjects are deactivated directly rather than through their transitions.
		CompetitionEnterModal.gameObject.SetActive(false);
		CompetitionLeaderboardModal.gameObject.SetActive(false);
	}
}
