/*
 * Runs the in-level HUD and its modals as a scene singleton. CurrentLevelReady is the entry point:
 * it resets booster and score-puzzle UI, then shows or hides HUD pieces for home areas, normal
 * levels, resource-collection event levels, challenge levels and score-puzzle levels. It starts
 * one of two one-second polling coroutines, one for event status and one for reconnection. The
 * remaining handlers route taps to modals, the shared goal info panel, fog panels and event or
 * competition dialogs. Goal feedback runs as delayed coroutines. Shared state includes the open
 * goal panel index, the fog area shown, the challenge flag set by CurrentLevelReady, and the
 * reconnection coroutine handle.
 */
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Components;
using BrataRen.MergeDragons.Components.GGCompetition;
using BrataRen.MergeDragons.BrataRen.Game.EventsKind2;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static helpers reach the live instance through Singleton&lt;InLevel_UIEventHandler&gt;.Instance,
/// so they only work once that instance exists in the scene.
/// </summary>
public class InLevel_UIEventHandler
	: Singleton< InLevel_UIEventHandler >
{
	/// <summary>
	/// Menu item background tints with channels in the 0..1 range; the three-argument Color
	/// constructor sets alpha to 1.
	/// </summary>
	public static Color Color_MenuItemBG_Blue = new Color( 0.293f, 0.5f, 1f );
	public static Color Color_MenuItemBG_Green = new Color( 0.074f, 1f, 0.195f );


	public UIWidget    hudContainer;
	public UIWidget    infoPanelContainer;
	public UILabel     ScoreLabel;
	public UILabel     ScoreLabel_PointsAmount;
	public UIWidget    ScorePointsFlyTarget;
	public GameObject  Obj_PointsArea;
	public GameObject  LoadTransitionScreen;
	public UILabel     LoadTransitionLabel;
	public UILabel     Label_Debug_CameraText;
	public UILabel     Label_Debug_CameraState;
	public GameObject  BLOCK_ALL_INPUT_OBJ;
	public Component_CurrencyBar Bar_Coins;
	public Component_CurrencyBar Bar_Stone;
	public Component_CurrencyBar Bar_Premium;
	public Component_CurrencyBar Bar_Energy;
	public GameObject  Obj_ChalicesEnergy;
	public GameObject  Obj_ChaliceIcon;
	public GameObject  Obj_Bar_Coins;
	public GameObject  Obj_Bar_Stone;
	public GameObject  Obj_Bar_Premium;
	public GameObject  StarTally_Obj;
	public Component_NGUI_UITransition StarTally_RaysTransitioner;
	public UILabel                     StarTally_Label;
	public Component_NGUI_UITransition Obj_EggButtonSpendBannerTransitioner;
	public Component_NGUI_UITransition Obj_BuildButtonSpendBannerTransitioner;
	public GameObject Headline_LevelCompleteBanner;
	public GameObject Headline_Defeat;
	public Component_NGUI_UITransition Headline_DragonsAsleep_Transitioner;
	public Component_NGUI_UITransition Headline_DragonsAsleep_WorldMapArrowReminder;
	public UILabel                     HeadlineGeneric_Label;
	public Component_NGUI_UITransition HeadlineGeneric_Transitioner;
	public GameObject  Obj_HomeArea_ExitToWorldButton;
	public GameObject  Obj_NormalLevel_ExitButton;
	public GameObject[] GoalButtons_Empty;
	public GameObject[] GoalButtons_Full;
	public GameObject[] GoalStarNewLabels;
	public Component_NGUI_GoalProgressPopup[] GoalProgressPopups;
	/// <summary>
	/// Sentinel for m_activeGoalInfoPanel meaning no goal panel is open; the toggle buttons only
	/// use indices 0, 1 and 2.
	/// </summary>
	const int k_NO_ACTIVE_GOAL_PANEL = -1;

	// Universal Goals info panel.
	public GameObject  Universal_Goals_InfoPanel;
	public GameObject  Universal_Goals_CompleteStamp;
	public GameObject  GoalIcon_Container;
	public Component_NGUI_DrawnObjectIcon GoalIcon_DrawnObject;
	public UILabel     Universal_Goals_GoalTitle;
	public UILabel     Universal_Goals_ObjectiveCount;
	public UILabel     Universal_Goals_GoalText;
	public UILabel     Universal_Goals_GoalTextWide;
	public UILabel     Universal_Goals_HelpText;
	public GameObject  Universal_Goals_RewardContainerObj;
	public UILabel     Universal_Goals_RewardItemName;
	public Component_NGUI_DrawnObjectIcon UniversalGoals_RewardIcon_DrawnObject;

	// Fog Goals info panel.
	public GameObject  FogGoals_InfoPanel;
	public GameObject  FogGoals_PremiumLand_InfoPanel;
	public UILabel     FogGoals_ObjectiveCount;
	public UILabel     FogGoals_GoalText;
	public UILabel     FogGoals_HelpText;
	/// <summary>
	/// Remembers which fog area currently fills the fog panel, so a repeated tap on that same area
	/// while the panel is open changes nothing.
	/// </summary>
	Component_FogArea  m_currentFogAreaForGoalPanel;

	// Cloud dungeon lock info panel.
	public Component_NGUI_UITransition CloudDungeon_LockInfoPanel_Transitioner;

	// Tap object for more info.
	public GameObject  ObjectInforBar_Container;
	/// <summary>
	/// Hidden from the inspector because Awake fills it with GetComponent on this same GameObject,
	/// not by drag-and-drop.
	/// </summary>
	[HideInInspector] public Component_ObjectInfoBar ObjectInfoBar;
	public GameObject  ObjectInfoBar_ShowHideButton;

	// Level option modal.
	public Component_NGUI_ModalLevelOptions Modal_LevelOptions;

	// Read about drawn objects.
	public Menu_DragonBook Modal_DragonBook;
	public GameObject   Obj_DragonBookButton;
	public GameObject   DragonBook_Pip;
	public UILabel      Label_DragonBook_PipCount;

	// Menus
	public UIWidget  BuildMenu_Container;
	public UIWidget  BuildMenu_BG;
	public UIGrid    BuildMenu_Grid;
	
	public GameObject PremiumMenu_Menu;
	public Component_NGUI_ModalBoughtGems BoughtGemsModal;

	public UIWidget  ShopMenu_Container;
	public UIWidget  ShopMenu_BG;
	public UIGrid    ShopMenu_Grid;
	
	public UIWidget  EggMenu_Container;
	public UIWidget  EggMenu_BG;
	public UIGrid    EggMenu_Grid;

	public UIWidget  BringHomeMenu_Container;
	public UIGrid    BringHomeMenu_Grid;
	public UILabel   BringHomeMenu_SelectedObjectCount;

	public UIWidget  TimedShopMenu_Container;
	public UIWidget  TimedShopMenu_BG;
	public UIGrid    TimedShopMenu_Grid;

	// Level complete stuff
	public UIWidget  Win_AllTimeContainer;
	public UIWidget  Win_AllScoreContainer;
	public UILabel   Win_Label_FastestTime;
	public UILabel   Win_Label_YourTime;
	public UILabel   Win_Label_HighScore;
	public UILabel   Win_Label_SpeedBonusMultiplier;
	public UILabel   Win_Label_YourScore;
	public UIWidget  Win_NewTimeRecordStamp;
	public UIWidget  Win_NewHighScoreStamp;
	public UIWidget  Win_PlayerTimeQualityStampLocator;
	public UIWidget  Win_SpeedBonusQualityStampLocator;
	public UIWidget  Win_PlayerScoreQualityStampLocator;
	public GameObject  Win_Star_Container;

	public GameObject  Win_Star1_Empty;
	public GameObject  Win_Star2_Empty;
	public GameObject  Win_Star3_Empty;
	public GameObject  Win_Star1_Full;
	public GameObject  Win_Star2_Full;
	public GameObject  Win_Star3_Full;
	public GameObject  DropTargetInfo;
	public Localization_TextObjectToggler DropTargetText;
	public NGUI_TomeTipDialog TomeTipWindowComponent;
	public GameObject TomeTipContainer;
	public Component_ToWinPanel ToWinPanel;
	public GameObject ToWinGoalStar;
	public GameObject ToWinGoalStar_GlowRays;
	public Component_NGUI_Button_ScrollLock ScrollLockButton;
	public Component_NGUI_ModalDailyPassConfirm Modal_DailyPassConfirm;
	public Component_NGUI_ModalCollectDailyGems Modal_CollectDailyGems;
	public GameObject DailyPassHudButton;
	public Menu_ItemsDiscovered DiscoveryMenu;
	public GameObject DiscoveryHudButtonObj;
	public HUD_Button_Discovery DiscoveryHudButton;
	public Modal_TimedBonus TimedBonusModal;
	public Component_NGUI_ModalLiveEvent LiveEventModal;
	public Component_NGUI_ModalLiveEvent_EventOver LiveEventModal_EventOver;
	public Component_NGUI_ModalLiveEvent_DoubleItems LiveEventModal_DoubleItems;
	public Modal_EventEntry EventTeaserDialog;
	public Component_NGUI_EventBar EventProgressBar;
	public EventButton EventButton;
	/// <summary>
	/// Kept so HideEventButton can stop the reconnection poller; it is assigned only on levels that
	/// are not event levels.
	/// </summary>
	private IEnumerator reconnectionPollEnumerator;
	public GameObject GachaButton;
	public Component_NGUI_Gacha GachaShop;
	public SpriteRenderer backgroundRenderer;
	public GameObject EventTimedOfferButton;
	public Component_NGUI_ModalEventTimedOffer EventTimedOfferModal;
	public HUD_EventCountdown CountdownClock;
	public Modal_DailyQuest DailyQuestModal;
	public Modal_TimedBundle ModalTimedBundle;
	public Component_NGUI_LevelTimer LevelTimer;
	public GameObject TimeUpBanner;
	public Component_NGUI_ModalBuyTime ModalBuyTime;
	public Modal_ChallengeExit ModalChallengeExit;
	public Component_NGUI_ChallengeVictory ChallengeVictory;
	public Component_NGUI_ModalChallengeIntro Component_NGUI_ModalChallengeIntro;
	public Component_NGUI_UITransition ModalChallengeLevelsShopTutorial;
	public UILabel SkipQuestCostLabel;
	public GameObject SkipQuestPanel;
	/// <summary>
	/// Set by CurrentLevelReady. Until that runs, ShowBuyTimePopup, LevelOptionsButtonClicked and
	/// SetUpBringHomeMenuState treat the level as non-challenge.
	/// </summary>
	bool isChallengeLevel = false;
	public Modal_ProgressionDupeOffer Modal_ProgressionDupeOffer;
	public Component_NGUI_ModalCompetitionEnter CompetitionEnterModal;
	public GGCompetitionLeaderboardModal CompetitionLeaderboardModal;
	public Component_NGUI_ModalStickyRewards CompetitionRewards;
	public GameObject ScorePuzzleOverBanner;
	public CompetitionEventButton CompetitionEventButton;
	public Component_NGUI_ModalCompetitionSetName CompetitionSetNameModal;
	public Component_NGUI_ModalCompetitionOver CompetitionOverModal;
	public Component_NGUI_ModalChallengeWelcome CompetitionWelcome;

	public GameObject HUD_BoosterShovelButton;
	public GameObject HUD_BoosterBombButton;
	public GameObject HUD_BoosterSwapperButton;

	public Component_NGUI_UITransition HUD_BoosterShovelInfo;
	public Component_NGUI_UITransition HUD_BoosterBombInfo;
	public Component_NGUI_UITransition HUD_BoosterSwapperInfo;

	public Component_NGUI_UITransition HUD_NoMovesBannerAndButton_Transitioner;

	public Component_NGUI_Modal_BoosterShop Modal_BoosterShop;
	public GameObject ScoreThreshold;
	public GameObject Win_Label_YourScore_Points_Icon;
	public GameObject Win_Label_HighScore_Points_Icon;
	public GameObject[] BoostArrows;
	public Component_NGUI_UberShop UberShop;
	public Component_NGUI_ShopButton UberShopButton;
	public Modal_SetDragonName ModalSetDragonName;
	public Component_NGUI_DragonSleepTimer DragonSleepTimer;
	public GGDragonSleepingController GGDragonSleepingController;
	public Component_NGUI_MasteryHUD Component_NGUI_MasteryHUD;
	public Component_NGUI_ModalMastery Component_NGUI_ModalMastery;
	public Component_NGUI_ManualTimedOffer Component_NGUI_ManualTimedOffer;
	public Component_NGUI_FriendHub FriendHub;
	public GameObject FriendHubButton;
	public Component_NGUI_EditCampProfile EditCampProfile;
	public GameObject FriendHubDisabledIcon;
	public GGCinematicController GGCinematicController;
	public Component_FirstDragonAnimation firstDragonAnim;
	public Modal_SetFirstDragonName firstDragonPopup;
	public GameObject objectiveDisc;
	public GGEzraHud ezraHud;
	/// <summary>
	/// Set when CurrentLevelReady already showed the goal bubble, so OnTomeTipFinish does not show
	/// it a second time.
	/// </summary>
	bool didShowEzraHudQuestDialog = false;

	/// <summary>
	/// True when any of the four shop containers is active, or the premium currency menu is active.
	/// The static premium menu is null-checked because it may not exist yet.
	/// </summary>
	public bool IsAnyShopShowing
	{
		get
		{
			return	ShopMenu_Container.gameObject.activeSelf ||
					BuildMenu_Container.gameObject.activeSelf ||
					EggMenu_Container.gameObject.activeSelf ||
					TimedShopMenu_Container.gameObject.activeSelf ||
					(Component_NGUI_PremiumCurrencyMenu.s_menu != null && Component_NGUI_PremiumCurrencyMenu.s_menu.activeSelf);
		}
	}

	/// <summary>
	/// Order matters here. Boosters and score-puzzle UI are switched off and deselected first, and
	/// only turned back on near the end for score-puzzle levels, so no state carries over from the
	/// previous level.
	/// </summary>
	public void CurrentLevelReady()
	{
		ScoreThreshold.SetActive( false );
		ScorePuzzleOverBanner.SetActive( false );
		Singleton<GGScorePuzzleLevelController>.Instance.gameObject.SetActive(false);
		Singleton<GGBoostersController>.Instance.gameObject.SetActive(false);
		Singleton<GGBoostersController>.Instance.DeselectBooster();
		HUD_BoosterShovelButton.SetActive(false);
		HUD_BoosterBombButton.SetActive(false);
		HUD_BoosterSwapperButton.SetActive(false);
		
		// Exactly one of the two exit buttons is shown: the exit-to-world button in home areas,
		// the normal exit button elsewhere.
		bool isAHomeArea = Game.Instance.CurrentLevel.Data.IsAHomeArea;
		Obj_HomeArea_ExitToWorldButton.SetActive( isAHomeArea );
		Obj_NormalLevel_ExitButton    .SetActive(!isAHomeArea );
		Singleton<HUDButtonSpotManager>.Instance.UpdateButtonVisibility();
		UberShopButton.gameObject.SetActive(isAHomeArea);
		// The uber shop is only filled in home areas; elsewhere its button stays hidden unless a
		// later step turns it on.
		if (isAHomeArea) UberShop.Fill();
		Component_NGUI_MasteryHUD.gameObject.SetActive(isAHomeArea && MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE);
		Component_NGUI_ManualTimedOffer.gameObject.SetActive(isAHomeArea);
		// Init runs even when the offer is hidden outside home areas.
		Component_NGUI_ManualTimedOffer.Init();
		// The friend hub button shows only in a home area with the social module on and a camp
		// profile already set. The disabled icon is cleared only when the social module is
		// enabled.
		if (isAHomeArea)
		{
			if (!GGServices.GetFriendService().IsSocialModuleEnabled())
			{
				FriendHubButton.SetActive(false);
			}
			else
			{
				FriendHubButton.SetActive(GGServices.GetFriendService().HasCampProfileBeenSet());
				FriendHubDisabledIcon.SetActive(false);
			}
		}
		else
		{
			FriendHubButton.SetActive(false);
		}
		if (isAHomeArea)
		{
			// In a home area, the camp profile editor opens by itself when two things hold. First,
			// either the "SD_CampWelcome" tip has been shown or "Level_Grasslands_8" has been won
			// at least once. Second, the social module is on but no profile exists.
			if (TomeTip.TipsShownBefore.Contains("SD_CampWelcome") || LevelDataManager.LevelData["Level_Grasslands_8"].TimesWon > 0)
			{
				if (GGServices.GetFriendService().IsSocialModuleEnabled() && !GGServices.GetFriendService().HasCampProfileBeenSet())
				{
					ShowEditProfile();
				}
			}
		}
		// Best home save data is refreshed before Init(true), so the sleeping controller starts
		// from current data.
		if (isAHomeArea  && MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE)
		{
			GGDragonSleepingController.RefreshBestHomeSaveData();
			GGDragonSleepingController.Init(true);
		}
		BrataRen.MergeDragons.Components.Component_NGUI_VictoryChestsEntryButton.ShowChestHUD(false);
		DragonSleepTimer.gameObject.SetActive(Game.InAHomeArea && MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE);
		// Only resource-collection events count here. On those levels the regular event button's
		// parent is hidden, while the progress bar, gacha button and countdown clock are shown.
		// Level reset is disabled.
		bool isEventLevel = Game.Instance.CurrentLevel.Data.IsEventLevel_Type1_ResourceCollection;
		EventButton.gameObject.transform.parent.gameObject.SetActive(isEventLevel == false);
		UpdateEventButton();
		UpdateCompetitionEventButton();
		EventProgressBar.gameObject.SetActive(isEventLevel);
		Modal_LevelOptions.SetResetButtonEnabled(isEventLevel == false);
		GachaButton.SetActive(isEventLevel);
		CountdownClock.gameObject.SetActive(isEventLevel);
		UpdateTimedEventOfferButton(isAHomeArea, isEventLevel);
		// The energy/chalice bar is hidden inside any event area.
		Obj_ChalicesEnergy.gameObject.SetActive(Game.InAnEventArea == false);

		if (isEventLevel)
		{
			GGEventDefinition eventDefinition = GGEventManager.Instance.GetCurrentEvent();

			// Stretches the backdrop horizontally by 0.97 and vertically by 1.08. For example, a
			// local scale with x 2 and y 2 becomes x 1.94 and y 2.16.
			Vector3 targetScale = Vector3.Scale(backgroundRenderer.transform.localScale, new Vector2(0.97f, 1.08f));
			Sprite backdropSprite = Resources.Load<Sprite>(eventDefinition.GetEventBackdropSpriteName());
			// The new sprite and scale are applied only when the event backdrop sprite loads from
			// Resources. Otherwise the default backdrop and scale stay. Component_MaintainScale is
			// told the new scale so it keeps that value.
			if (backdropSprite != null) {
				backgroundRenderer.sprite = backdropSprite;
				backgroundRenderer.transform.localScale = targetScale;
				backgroundRenderer.GetComponent<Component_MaintainScale>().SetNewScale(targetScale);
			}

			// The level is added to the started list only once. UpdateTimedEventOfferButton later
			// reads this started flag.
			if (GGEventManager.Instance.HasEventBeenStarted(eventDefinition.GetLevelId()) == false)
			{
				GGEventManager.Instance.AddLevelToStartedList(eventDefinition.GetLevelId());
			}
			GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "success");
			// The live event modal receives the time left as TimeSpan ticks, plus the event
			// resource, reward ids and tier segments.
			LiveEventModal.Init(GGEventDefinition.EventName, eventDefinition.GetTimeUntilEventEnds().Ticks, eventDefinition.GetResourceId(), eventDefinition.GetRewardsIds(), eventDefinition.GetRewardTierSegments());
			EventProgressBar.SetEventCurrencyIcon(eventDefinition.GetResourceId());
			GGEventManager.Instance.RefreshEventUI();
			ScoreLabel.gameObject.SetActive(false);
			// This overrides the earlier visibility of the gacha and uber shop buttons with the
			// healed-cell unlock checks. EventStatusChecker repeats the check every second.
			CheckForGachaShopUnlock(true);
			InitGacha();
			StartCoroutine(EventStatusChecker());
			CountdownClock.Init(eventDefinition);
		}
		else
		{
			// For non-event levels, the reconnection poller's handle is stored before starting it
			// so HideEventButton can stop it. Teasers and the event-over popup are checked once
			// now and then every second by the poller.
			ShowBanner(Game.Instance.CurrentLevel.Data.LevelBanner);
			this.reconnectionPollEnumerator = PollForReconnection();
			StartCoroutine(this.reconnectionPollEnumerator);
			CheckToShowEventTeasers();
			GGEventManager.Instance.CheckForEventOverPopup();
			
		}

		// Cached Goal UI.
		ToWinGoalStar.SetActive(Game.Instance.CurrentLevel.Data.HasWinCondition && isEventLevel == false && Game.Instance.CurrentLevel.Data.IsEventLevel_Type2_ScorePuzzle == false);

		// Dragonbook
		Obj_DragonBookButton.SetActive( Menu_DragonBook.ShouldDragonBookButtonBeVisible );
		// The dragon book tip is requested only when the button is visible and the PEPPE_ENABLED
		// flag is on.
		if (Menu_DragonBook.ShouldDragonBookButtonBeVisible && MergeDragonsAppConfig.PEPPE_ENABLED)
		{
			TomeTip.ShowGameTip(GameTipTypeID.Tip_DragonBook);
		}

		// The pip count is refreshed only when the dragon book button ended up active.
		if (Obj_DragonBookButton.activeSelf) {
			Menu_DragonBook.ForceUpdatePIPCount();
		}

		// Clear object info.
		ObjectInfoBar.ClearInfo();
		// The info bar is cleared first, so its visibility is decided with no stale object
		// selected.
		ObjectInfoBar.UpdateVisibilityOfInfoBarBasedOnCurrentState();

		// Turn off debug text.
		Label_Debug_CameraText.gameObject.SetActive( DEBUG.CameraDebugCoordsEnabled );
		Label_Debug_CameraState.gameObject.SetActive( DEBUG.CameraDebugStateEnabled );

		// Home Star tally.
		TryUpdateHomeStarTally();

		// Before any level has been won, the info bar, its toggle, the scroll lock and the
		// competition button are hidden.
		if( LevelDataManager.GetNumLevelsWon() == 0 )
		{
			// Hide extra UI items during startup.
			ObjectInforBar_Container.SetActive( false );
			ObjectInfoBar_ShowHideButton.SetActive( false );
			ScrollLockButton.gameObject.SetActive(false);
			CompetitionEventButton.gameObject.SetActive(false);
		}

		// Challenge levels start the challenge timer from the level's time limit. They wire the
		// buy-time modal to the controller's purchase and cancel callbacks, and the exit modal to
		// this class's three handlers. They show the intro modal and force the uber shop button
		// on.
		isChallengeLevel = Game.Instance.CurrentLevel.Data.IsChallenge;
		if(isChallengeLevel)
		{
			Singleton<GGChallengeLevelController>.Instance.Init(Game.Instance.CurrentLevel.Data.GetChallengeV2Data().TimeLimit);
			ModalBuyTime.Init(Singleton<GGChallengeLevelController>.Instance.OnExtraTimePurchased, Singleton<GGChallengeLevelController>.Instance.OnExtraTimeCancelled);
			ModalChallengeExit.Init(OnBuyItemsClicked_ChallengeExit, OnGetMoreTimeClicked_ChallengeExit, ExitAnyway);
			Component_NGUI_ModalChallengeIntro.Init(Game.Instance.CurrentLevel.Data);
			Component_NGUI_ModalChallengeIntro.gameObject.SetActive(true);
			CompetitionEventButton.gameObject.SetActive(false);
			UberShopButton.gameObject.SetActive(true);
			// Sends the "start" funnel event with the seconds left, right after the controller's
			// Init.
			GGAnalyticsHelper.SendChallengeFunnelEvent(Game.Instance.CurrentLevel.ID, "start", Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds);
		}
		else
		{
			// Outside challenges the timer is hidden and the challenge controller is set to its
			// disabled state.
			LevelTimer.gameObject.SetActive(false);
			Singleton<GGChallengeLevelController>.Instance.SetAsDisabled();
			
			// If no level-start tip and music began, the goal bubble is shown at once and the flag
			// is set. Otherwise OnTomeTipFinish shows the bubble when it is called.
			var music_started = Game.Instance.CurrentLevel.ShowLevelStartTipAndStartMusic();
			if(!music_started)
			{
				var levelData = Game.Instance.CurrentLevel.Data;
				ezraHud.ShowGoalBubble(levelData.LevelCompletion_PrefabName, levelData.LevelCompletion_PrefabAmount);
				didShowEzraHudQuestDialog = true;
			}
		}

		if (isAHomeArea)
		{
			Singleton<GGEventManager>.Instance.CheckToShowEventDoublePopup();
		}

		// Score-puzzle levels turn back on the boosters, threshold and controllers that were
		// switched off at the start of this method. They also hide the star goal buttons and the
		// competition button.
		if (Game.Instance.CurrentLevel.Data.IsEventLevel_Type2_ScorePuzzle)
		{
			ScoreThreshold.SetActive( true );

			HUD_BoosterShovelButton.SetActive(true);
			HUD_BoosterBombButton.SetActive(true);
			HUD_BoosterSwapperButton.SetActive(true);

			Singleton<GGScorePuzzleLevelController>.Instance.gameObject.SetActive(true);
			Singleton<GGScorePuzzleLevelController>.Instance.Init();

			Singleton<GGBoostersController>.Instance.gameObject.SetActive(true);
			Singleton<GGBoostersController>.Instance.Init();

			foreach( GameObject buttonObj in GoalButtons_Empty ) buttonObj.SetActive( false );
			foreach( GameObject buttonObj in GoalButtons_Full  ) buttonObj.SetActive( false );
			CompetitionEventButton.gameObject.SetActive(false);
		}

		// Ezra's HUD runs only under PEPPE_ENABLED and never on the level with ID "Level_Start_1".
		// This overrides what Awake set.
		ezraHud.gameObject.SetActive(MergeDragonsAppConfig.PEPPE_ENABLED && Game.Instance.CurrentLevel.ID != "Level_Start_1");
	}

	public void ShowEditProfile()
	{
		EditCampProfile.gameObject.SetActive(true);
		// Pre-fills the editor with the current camp name and profile picture URL from the friend
		// service's user model.
		EditCampProfile.Init(GGServices.GetFriendService().GetMyUserModel().CampName, null, GGServices.GetFriendService().GetMyUserModel().ProfilePicUrl, true);
	}

	public void ShowFriendHubPanel()
	{
		FriendHub.gameObject.SetActive(true);
		FriendHub.Refresh();
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
	}

	/// <summary>
	/// Derives the mastery level index, star index within the level and star count from total stars
	/// earned. It also gets the base work capacity at that star count for the configured variant,
	/// then shows the mastery modal with those values.
	/// </summary>
	public void ShowMasteryInfoPanel()
	{
		int currentLevelIndex;
		int currentStarCount; int currentStarIndex;
		SleepingTimeData.GetMasteryLevelDataFromStarCount(LevelDataManager.TotalStarsEarned, out currentLevelIndex, out currentStarIndex, out currentStarCount);
		int currentStartingBaseWorkCapacity = SleepingTimeData.GetBaseWorkCapacityAtStarCount(LevelDataManager.TotalStarsEarned, MergeDragonsAppConfig.GetWorkCapacityVariant());
		Component_NGUI_ModalMastery.Init(currentLevelIndex, currentStarCount, currentStarIndex, currentStartingBaseWorkCapacity);
		Component_NGUI_ModalMastery.GetComponent<Component_NGUI_UITransition>().Show();
	}

	/// <summary>
	/// Level-up variant. It looks up base work capacity at the previous mastery level (index minus
	/// one) and at the current one, so the modal can show both values side by side.
	/// </summary>
	public void ShowMasteryLevelUp()
	{
		int currentLevelIndex;
		int currentStarCount; int currentStarIndex;
		SleepingTimeData.GetMasteryLevelDataFromStarCount(LevelDataManager.TotalStarsEarned, out currentLevelIndex, out currentStarIndex, out currentStarCount);
		int previousStartingBaseWorkCapacity = SleepingTimeData.GetBaseWorkCapacityAtMasteryLevel(currentLevelIndex - 1, MergeDragonsAppConfig.GetWorkCapacityVariant());
		int currentStartingBaseWorkCapacity = SleepingTimeData.GetBaseWorkCapacityAtMasteryLevel(currentLevelIndex, MergeDragonsAppConfig.GetWorkCapacityVariant());
		Component_NGUI_ModalMastery.Init(currentLevelIndex, currentStarCount, currentStarIndex, previousStartingBaseWorkCapacity, currentStartingBaseWorkCapacity);
		Component_NGUI_ModalMastery.GetComponent<Component_NGUI_UITransition>().Show();
	}

	/// <summary>
	/// Does nothing outside challenge levels. The awarded time is cast to int, which truncates:
	/// 30.9 seconds shows as 30.
	/// </summary>
	public void ShowBuyTimePopup()
	{
		if(isChallengeLevel)
		{
			ModalBuyTime.SetBuyTimeData(Singleton<GGChallengeLevelController>.Instance.GetTimeBoostCost(), (int)Singleton<GGChallengeLevelController>.Instance.GetTimeAwarded());
			ModalBuyTime.gameObject.SetActive(true);
			GGAnalyticsHelper.SendChallengeFunnelEvent(Game.Instance.CurrentLevel.ID, "add_time", Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds);
		}
	}

	/// <summary>
	/// Sends the "stuck" funnel event with the seconds remaining when the exit modal opens.
	/// </summary>
	public void ShowChallengeExit()
	{
		ModalChallengeExit.gameObject.SetActive(true);
		GGAnalyticsHelper.SendChallengeFunnelEvent(Game.Instance.CurrentLevel.ID, "stuck", Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds);
	}

	/// <summary>
	/// Wired by CurrentLevelReady into the challenge exit modal. It closes that modal before
	/// opening the buy-time popup.
	/// </summary>
	void OnGetMoreTimeClicked_ChallengeExit()
	{
		ModalChallengeExit.gameObject.SetActive(false);
		ShowBuyTimePopup();
	}

	/// <summary>
	/// Wired into the challenge exit modal. It closes that modal and opens the uber shop.
	/// </summary>
	void OnBuyItemsClicked_ChallengeExit()
	{
		ModalChallengeExit.gameObject.SetActive(false);
		Singleton<InLevel_UIEventHandler>.Instance.ShowUberShop();
	}

	/// <summary>
	/// Passes true so LevelOptionsButtonClicked skips its challenge interception. Without it, the
	/// exit modal would just reopen.
	/// </summary>
	void ExitAnyway()
	{
		ModalChallengeExit.gameObject.SetActive(false);
		LevelOptionsButtonClicked(true);
	}

	/// <summary>
	/// Returns at once unless an event is current and active. Each screen is shown once per event
	/// level id, because its shown flag is set before the dialog opens.
	/// </summary>
	void CheckToShowEventTeasers()
	{
		if (GGEventManager.Instance.DoesCurrentAndActiveEventExist() == false)
		{
			return;
		}
		GGEventDefinition eventDefinition = GGEventManager.Instance.GetCurrentEvent();
		// During countdown, a teaser is shown with the formatted time until start and no
		// callbacks.
		if (eventDefinition.GetEventState() == GGEventDefinition.EventState.Countdown && GGEventManager.Instance.HasEventBeenTeased(eventDefinition.GetLevelId()) == false)
		{
			GGEventManager.Instance.SetLevelToTeaserShown(eventDefinition.GetLevelId());
			GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "pre_event");
			ShowEventTeaser(GGEventDefinition.EventName, true, GGEventDefinition.FormatTimeSpan(eventDefinition.GetTimeUntilEventStarts()), null, null, eventDefinition.GetEventTeaserSpriteName());
		}
		else if (eventDefinition.GetEventState() == GGEventDefinition.EventState.Live && GGEventManager.Instance.HasEventStartPromoBeenShown(eventDefinition.GetLevelId()) == false)
		{
			GGEventManager.Instance.SetEventStartPromoShown(eventDefinition.GetLevelId());
			LiveEventModal.Init(GGEventDefinition.EventName, eventDefinition.GetTimeUntilEventEnds().Ticks, eventDefinition.GetResourceId(), eventDefinition.GetRewardsIds(), eventDefinition.GetRewardTierSegments());

			GGEventProgress eventProgress = eventDefinition.GetEventProgress(GGEventManager.Instance.GetCurrentEventCurrency());
			// The displayed tier is clamped to the last index. With a max level of 5, progress
			// level 5 shows as tier 4.
			LiveEventModal.SetProgress(Mathf.Min(eventProgress.level, eventDefinition.GetMaxLevel() - 1), eventProgress.progressInCurrentTier, eventProgress.pointsInCurrentTier);
			LiveEventModal.Show(true, new Action(GGEventManager.Instance.EnterEvent), new Action(EventConfirmationCancelled));
		}
	}

	/// <summary>
	/// With no current event, the button is hidden. On event levels it shows until the offer is
	/// bought. Elsewhere it needs all four conditions: the event was started, the offer is not
	/// bought, the event is current and active, and the player is at home.
	/// </summary>
	public void UpdateTimedEventOfferButton(bool isHome, bool isEventLevel)
	{
		GGEventDefinition eventDefinition = GGEventManager.Instance.GetCurrentEvent();
		if (eventDefinition != null)
		{
			bool eventOfferPurchased = ShopSaveManager.DidPurchaseEventTimedOffer(GGEventManager.Instance.GetUniqueEventIdForTimedOffer());
			bool hasEventBeenStarted = GGEventManager.Instance.HasEventBeenStarted(eventDefinition.GetLevelId());
			if (isEventLevel)
			{
				EventTimedOfferButton.SetActive(eventOfferPurchased == false);
			}
			else
			{
				EventTimedOfferButton.SetActive(hasEventBeenStarted && !eventOfferPurchased && GGEventManager.Instance.DoesCurrentAndActiveEventExist() && isHome);
			}
			// The countdown label is refreshed even when the button was just hidden;
			// GetComponentInChildren(true) also finds labels on inactive children.
			EventTimedOfferButton.GetComponentInChildren<UILabel>(true).text = GGEventDefinition.FormatTimeSpanWithUnits(eventDefinition.GetTimeUntilEventEnds());
		}
		else
		{
			EventTimedOfferButton.SetActive(false);
		}
	}

	public void ShowEventOverPopup(SaveData_Event eventSaveData)
	{
		LiveEventModal_EventOver.InitEventEnd(eventSaveData);
		LiveEventModal_EventOver.transitioner.Show();
	}

	public void ShowEventDoublePopup(string eventName, string[] rewardIds, int[] tierSegments, int eventProgress)
	{
		LiveEventModal_DoubleItems.InitDoubleItems(eventName, rewardIds, tierSegments, eventProgress);
		LiveEventModal_DoubleItems.transitioner.Show();
	}

	public void ShowChallengeEventOverPopup(string leaderboardId, string eventData, System.Action onSuccess)
	{
		// The over modal is initialised with the success callback before the leaderboard for the
		// same id is shown.
		CompetitionOverModal.Init(leaderboardId, eventData, onSuccess);
		CompetitionLeaderboardModal.Show(leaderboardId);
	}

	/// <summary>
	/// Unlocks only when healed cells strictly exceed the event's shop threshold. With a threshold
	/// of 10, 10 healed cells stay locked and 11 unlock. Returns false when no event is current.
	/// </summary>
	public static bool IsShopUnlocked()
	{
		if (GGEventManager.Instance.GetCurrentEvent() == null)
		{
			return false;
		}
		return Singleton<Board>.Instance.GetHealedCellCount() > GGEventManager.Instance.GetCurrentEvent().GetShopUnlockThreshold();
	}

	/// <summary>
	/// Works on the star goal whose info panel is open (m_activeGoalInfoPanel). Goals that cannot
	/// be paid off are ignored. Gems are charged and the goal skipped only when affordable;
	/// otherwise the not-enough-premium prompt is shown.
	/// </summary>
	public void SkipQuest()
	{
		var currentGoal = Game.Instance.CurrentLevel.Data.ActiveStarGoals[m_activeGoalInfoPanel];
		if(!currentGoal.CanPayToSkip)
		{
			return;
		}
		if (Currencies.CanAfford(CurrencyID.Premium, currentGoal.SkipCostGems)) {
			Currencies.Charge(CurrencyID.Premium, currentGoal.SkipCostGems);
			currentGoal.Skip();
		} else {
			// Player can't afford.
			Currencies.ShowNotEnoughPremiumCurrency();
		}
	}

	/// <summary>
	/// Same rule as IsShopUnlocked, but against the gacha threshold: healed cells must be strictly
	/// greater.
	/// </summary>
	public static bool IsGachaUnlocked()
	{
		if (GGEventManager.Instance.GetCurrentEvent() == null)
		{
			return false;
		}
		return Singleton<Board>.Instance.GetHealedCellCount() > GGEventManager.Instance.GetCurrentEvent().GetGachaUnlockThreshold();
	}

	/// <summary>
	/// Sets the uber shop and gacha button visibility from the two unlock checks. It is used both
	/// at event setup and each second by EventStatusChecker.
	/// </summary>
	void CheckForGachaShopUnlock(bool isInitialSetup = false)
	{
		int healedCell = Singleton<Board>.Instance.GetHealedCellCount();

		UberShopButton.gameObject.SetActive(IsShopUnlocked());
		bool wasShopButtonActive = GachaButton.activeSelf;
		GachaButton.SetActive(IsGachaUnlocked());
	}

	/// <summary>
	/// Runs before CurrentLevelReady. It caches the info bar and prepares the popups. The objective
	/// disc and Ezra's HUD are mutually exclusive, depending on PEPPE_ENABLED.
	/// </summary>
	void Awake()
	{
		ObjectInfoBar = GetComponent< Component_ObjectInfoBar >();
		InitGoalProgressPopups();
		objectiveDisc.gameObject.SetActive(!MergeDragonsAppConfig.PEPPE_ENABLED);
		
		ezraHud.gameObject.SetActive(MergeDragonsAppConfig.PEPPE_ENABLED);
	}

	/// <summary>
	/// Event-level watchdog, started only by CurrentLevelReady. Every second it re-checks the
	/// unlocks. It ends on the first tick where the event has finished or the backend is
	/// unavailable. The generic modal's OK button loads the world map.
	/// </summary>
	IEnumerator EventStatusChecker()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);

			CheckForGachaShopUnlock(false);
			if (GGEventManager.Instance.GetCurrentEvent().GetEventState() == GGEventDefinition.EventState.Finished)
			{
				GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "over");
				// The generic event-over modal appears only when CheckForEventOverPopup returns
				// false.
				if (GGEventManager.Instance.CheckForEventOverPopup() == false)
				{
					GuiManager.ShowModal_1Button(string.Format(I2.Loc.ScriptLocalization.Script.Event_Title, GGEventDefinition.EventName), I2.Loc.ScriptLocalization.Script.Event_Event_Over_Popup_Desc, I2.Loc.ScriptLocalization.Script.Button_Okay, true, new Action(Game.Instance.Request_LoadWorldMap));
				}
				yield break;
			}
			else if (GGServices.GetGameBackendService().IsAvailable == false)
			{
				GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "offline");
				GuiManager.ShowModal_1Button(string.Format(I2.Loc.ScriptLocalization.Script.Event_Title, GGEventDefinition.EventName), I2.Loc.ScriptLocalization.Script.Event_Offline_Popup_Desc, I2.Loc.ScriptLocalization.Script.Button_Okay, true, new Action(Game.Instance.Request_LoadWorldMap));
				yield break;
			}
		}
	}

	/// <summary>
	/// Taps are ignored while the button is offline. The modal shown depends on the event state: a
	/// teaser in countdown, the live modal with enter and cancel actions while live, and a plain
	/// one-button notice when finished, with no world-map action.
	/// </summary>
	public void EventButtonClicked()
	{
		if (EventButton.GetIsOffline())
		{
			return;
		}
		GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "click");
		GGEventDefinition eventDefinition = GGEventManager.Instance.GetCurrentEvent();
		switch (eventDefinition.GetEventState())
		{
			case GGEventDefinition.EventState.Countdown:
			{
				GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "pre_event");
				ShowEventTeaser(GGEventDefinition.EventName, true, GGEventDefinition.FormatTimeSpan(eventDefinition.GetTimeUntilEventStarts()), null, null, eventDefinition.GetEventTeaserSpriteName());
				break;
			}
			case GGEventDefinition.EventState.Live:
			{
				LiveEventModal.Init(GGEventDefinition.EventName, eventDefinition.GetTimeUntilEventEnds().Ticks, eventDefinition.GetResourceId(), eventDefinition.GetRewardsIds(), eventDefinition.GetRewardTierSegments());

				GGEventProgress eventProgress = eventDefinition.GetEventProgress(GGEventManager.Instance.GetCurrentEventCurrency());
				LiveEventModal.SetProgress(Mathf.Min(eventProgress.level, eventDefinition.GetMaxLevel() - 1), eventProgress.progressInCurrentTier, eventProgress.pointsInCurrentTier);
				LiveEventModal.Show(true, new Action(GGEventManager.Instance.EnterEvent), new Action(EventConfirmationCancelled));
				break;
			}
			case GGEventDefinition.EventState.Finished:
			{
				GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "over");
				GuiManager.ShowModal_1Button(string.Format(I2.Loc.ScriptLocalization.Script.Event_Title, GGEventDefinition.EventName), I2.Loc.ScriptLocalization.Script.Event_Event_Over_Popup_Desc, I2.Loc.ScriptLocalization.Script.Button_Okay);
				break;
			}
		}
	}

	/// <summary>
	/// Pass-through to the teaser dialog; the callbacks and sprite name are forwarded unchanged.
	/// </summary>
	public void ShowEventTeaser(string eventName, bool isTeaser, string timeRemaining, Action enterLevelCallback, Action cancelCallback, string spriteName)
	{
		EventTeaserDialog.Show(eventName, isTeaser, timeRemaining, enterLevelCallback, cancelCallback, spriteName);
	}

	void EventConfirmationCancelled()
	{
		GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "confirm_cancel");
	}

	/// <summary>
	/// Non-event poller. Every second it re-checks teasers and the event-over popup. When a button
	/// is offline and the backend is available again, it re-initialises the event and competition
	/// buttons. It loops until HideEventButton stops it.
	/// </summary>
	IEnumerator PollForReconnection()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);

			CheckToShowEventTeasers();
			GGEventManager.Instance.CheckForEventOverPopup();
			if (EventButton.GetIsOffline() && GGServices.GetGameBackendService().IsAvailable)
			{
				UpdateEventButton();
			}
			if (CompetitionEventButton.GetIsOffline() && GGServices.GetGameBackendService().IsAvailable)
			{
				UpdateCompetitionEventButton();
			}
		}
	}

	/// <summary>
	/// Three outcomes: if an event is current and active, the button is initialised from it and a
	/// "visible" funnel event is sent; otherwise it is set offline when the manager wants an
	/// offline button; otherwise its parent container is hidden.
	/// </summary>
	public void UpdateEventButton()
	{
		if (GGEventManager.Instance.DoesCurrentAndActiveEventExist())
		{
			GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCurrentEvent().GetEventName(), "visible");
			EventButton.Init(GGEventManager.Instance.GetCurrentEvent());
		}
		else if (GGEventManager.Instance.ShouldShowEventButtonOffline())
		{
			EventButton.SetOffline(true);
		}
		else
		{
			EventButton.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same three-way logic for the competition button, except that the last branch hides the
	/// button itself, not its parent.
	/// </summary>
	public void UpdateCompetitionEventButton()
	{
		if (GGEventManager.Instance.DoesCurrentAndActiveCompetitionExists())
		{
			GGAnalyticsHelper.SendEventFunnelEvent(GGEventManager.Instance.GetCompetitionDefinition().GetEventName(), "visible");
			CompetitionEventButton.Init(GGEventManager.Instance.GetCompetitionDefinition());
		}
		else if (GGEventManager.Instance.ShouldShowCompetitionEventButtonOffline())
		{
			CompetitionEventButton.SetOffline(true);
		}
		else
		{
			CompetitionEventButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stops the reconnection poller first, so it cannot re-initialise the event button after it is
	/// hidden.
	/// </summary>
	public void HideEventButton()
	{
		if (this.reconnectionPollEnumerator != null){
			StopCoroutine(this.reconnectionPollEnumerator);
		}
		EventButton.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Needs a current event for its resource id; called only from the event-level branch of
	/// CurrentLevelReady.
	/// </summary>
	void InitGacha()
	{
		GachaShop.Init(GGEventManager.Instance.GetCurrentEvent().GetResourceId(), GGGachaManager.GetGachaDefinition());
	}

	public void OpenGacha()
	{
		GachaShop.Show();
	}

	/// <summary>
	/// Each popup is activated but made fully transparent, so it exists in the scene without being
	/// seen until Show is called. Null array entries are skipped.
	/// </summary>
	void InitGoalProgressPopups(){
		foreach (var goalProgressPopup in GoalProgressPopups){
			if (goalProgressPopup == null){
				continue;
			}
			goalProgressPopup.gameObject.SetActive(true);
			goalProgressPopup.GetComponent<UIWidget>().alpha = 0;
		}
	}

	public void Event_WorldMapButtonClicked()
	{
		GGAnalyticsHelper.SendUIEvent( "InLevel", "WorldMapButton" );
		// Records the current level on the Android back path before leaving for the world map.
		AndroidBackPathItem.AddLevel(Game.Instance.CurrentLevel.Data.LevelID);

		// Go back to world map.
		Game.Instance.Request_LoadWorldMap();
	}

	/// <summary>
	/// On challenge levels, the first press opens the challenge exit modal instead of level
	/// options. ExitAnyway calls back with true to reach the options modal.
	/// </summary>
	public void LevelOptionsButtonClicked(bool challengePurchaseRejected = false)
	{
		if(isChallengeLevel && !challengePurchaseRejected)
		{
			ShowChallengeExit();
			return;
		}
		GGAnalyticsHelper.SendUIEvent( "InLevel", "LevelOptionsButton" );
		BouncingArrow.Disable( HelpArrowTypeID.ExitLevel );
		
		Modal_LevelOptions.Show();
	}

	public void DevConsoleButtonClicked()
	{
		GGAnalyticsHelper.SendUIEvent( "InLevel", "DevConsoleButton" );
		// Sets a static flag; this method does not open the console itself.
		DeveloperConsole.ShowConsoleButtonPressed = true;
	}

	public void ObjectInfoActionButtonClicked()
	{
		GGAnalyticsHelper.SendUIEvent( "InLevel", "ObjectInfo" );
		ObjectInfoBar.TryTriggerObjectAction();
	}

	/// <summary>
	/// Plain toggle of the live event modal; analytics are sent only when opening.
	/// </summary>
	public void ToggleEventInfoPanel()
	{
		if (LiveEventModal.gameObject.activeSelf)
		{
			LiveEventModal.Hide();
		}
		else
		{
			GGAnalyticsHelper.SendUIEvent("event", "event_info");
			LiveEventModal.Show();
		}
	}

	/// <summary>
	/// Goal buttons 1 to 3 map to panel indices 0 to 2.
	/// </summary>
	public void Goal1_InfoPanelToggle(){ ToggleGoalInfoPanel( 0 ); }
	public void Goal2_InfoPanelToggle(){ ToggleGoalInfoPanel( 1 ); }
	public void Goal3_InfoPanelToggle(){ ToggleGoalInfoPanel( 2 ); }

	int m_activeGoalInfoPanel = k_NO_ACTIVE_GOAL_PANEL;
	
	/// <summary>
	/// All goals share one info panel. Tapping the open index closes it. Any other index refills it
	/// through GoalManager, shows it, and hides the to-win panel so the two never overlap.
	/// </summary>
	public void ToggleGoalInfoPanel( int index)
	{
		if (m_activeGoalInfoPanel == index)
		{
			m_activeGoalInfoPanel = k_NO_ACTIVE_GOAL_PANEL;
			Universal_Goals_InfoPanel.SetActive( false );
		}
		else
		{
			m_activeGoalInfoPanel = index;
			GoalManager.SetGoalInfoPanelTextAndState( index );
			Universal_Goals_InfoPanel.SetActive( true );
			ToWinPanel.Hide();
		}
	}
	/// <summary>
	/// If the panel is closed, it opens and fills. If it is open on the same area, nothing happens.
	/// If it is open on another area, only the text is replaced. For example: closed then area A
	/// opens A; A again does nothing; B switches the text to B.
	/// </summary>
	public void TryShowFogGoalInfoPanel( Component_FogArea fogArea ){
		if( FogGoals_InfoPanel.activeSelf == false ){
			FogGoals_InfoPanel.SetActive( true );
		}
		else if( m_currentFogAreaForGoalPanel == fogArea )
		{
			return;
		}

		m_currentFogAreaForGoalPanel = fogArea;
		FogGoals_GoalText.text         = fogArea.m_fogGoal.Text;
		FogGoals_ObjectiveCount.text   = fogArea.m_fogGoal.CountLabelText;
	}

	// Premium Land 1 mission panel.
	public void CompletePremiumLandPurchase() {
		// Only in a home area. It unfogs the board's premium fog area when one exists. The two
		// variants below do the same for the second and third premium areas.
		if(Game.InAHomeArea) {
			Component_FogArea fog_area = Singleton<Board>.Instance.m_fogMap.GetPremiumFogArea();
			if(fog_area != null) {
				fog_area.Unfog();
			}
		}
	}

	public void CompletePremiumLandPurchase2() {
		if(Game.InAHomeArea) {
			Component_FogArea fog_area = Singleton<Board>.Instance.m_fogMap.GetPremiumFogArea2();
			if(fog_area != null) {
				fog_area.Unfog();
			}
		}
	}

	public void CompletePremiumLandPurchase3() {
		if(Game.InAHomeArea) {
			Component_FogArea fog_area = Singleton<Board>.Instance.m_fogMap.GetPremiumFogArea3();
			if(fog_area != null) {
				fog_area.Unfog();
			}
		}
	}

	/// <summary>
	/// Shows the premium land panel for the given id and plays a page-flip sound. If the panel is
	/// already open it is left as is, even for a different id.
	/// </summary>
	public void TryShowPremiumLandFogGoalInfoPanel(bool isGoalComplete, string premiumLandId) {

		if( FogGoals_PremiumLand_InfoPanel.activeSelf == false ){
			FogGoals_PremiumLand_InfoPanel.GetComponent<Component_NGUI_PremiumLand>().ShowForPremiumLandId(premiumLandId, isGoalComplete);
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
		}
	}

	/// <summary>
	/// Closes the fog panel but keeps the remembered area. Reopening goes through the closed branch
	/// of TryShowFogGoalInfoPanel, which always refills.
	/// </summary>
	public void FogGoalInfoPanelClicked(){
		FogGoals_InfoPanel.SetActive( false );
	}

	/// <summary>
	/// Does nothing when no goal panel is open.
	/// </summary>
	public void GoalInfoPanelClicked(){
		if( m_activeGoalInfoPanel == k_NO_ACTIVE_GOAL_PANEL )
			return;

		HideGoalInfoPanel( m_activeGoalInfoPanel );
	}

	/// <summary>
	/// Calls the toggle only when the index differs, so this can open or switch the panel but never
	/// close it.
	/// </summary>
	public void ShowGoalInfoPanel(int index)
	{
		if(m_activeGoalInfoPanel != index)
		{
			ToggleGoalInfoPanel( index );
		}
	}

	/// <summary>
	/// The index argument is not consulted. Whichever goal panel is open gets closed and the index
	/// is reset.
	/// </summary>
	public void HideGoalInfoPanel(int index)
	{
		if(Universal_Goals_InfoPanel.activeSelf)
		{
			Universal_Goals_InfoPanel.SetActive( false );
			m_activeGoalInfoPanel = k_NO_ACTIVE_GOAL_PANEL;
		}
	}

	/// <summary>
	/// Plays a happy Ezra sound, then toggles the to-win panel like the goal star button.
	/// </summary>
	public void OnEzraButtonTapped() {
		ezraHud.PlayRandomSound(GGEzraHud.Expression.Happy);
		ToWinGoal_InfoPanelToggle();
	}

	/// <summary>
	/// Any visible goal bubble is dismissed before the to-win panel toggles.
	/// </summary>
	public void ToWinGoal_InfoPanelToggle(){
		if(ezraHud.goalBubble.gameObject.activeSelf) {
			ezraHud.goalBubble.gameObject.SetActive(false);
		}
		if (ToWinPanel.gameObject.activeSelf)
		{
			ToWinPanel.Hide();
		}
		else
		{
			ToWinPanel.Show();
		}
	}

	/// <summary>
	/// An open goal panel is closed by toggling its own index, keeping the index in sync, before
	/// the to-win panel shows.
	/// </summary>
	public void ShowToWinInfoPanel()
	{
		if (m_activeGoalInfoPanel != k_NO_ACTIVE_GOAL_PANEL)
		{
			ToggleGoalInfoPanel(m_activeGoalInfoPanel);
		}
		ToWinPanel.Show();
	}

	public void HideToWinInfoPanel()
	{
		ToWinPanel.Hide();
	}

	/// <summary>
	/// True when the index has a matching empty goal button. With 3 buttons, indices 0 to 2 pass
	/// and 3 fails.
	/// </summary>
	public bool SupportsGoal( int goalUIIndex ){
		if( GoalButtons_Empty.Length >= (goalUIIndex+1) )
			return true;
		else
			return false;
	}

	/// <summary>
	/// Unsupported indices are dropped. Feedback runs only when asked for, after the coroutine's
	/// delay.
	/// </summary>
	public void GoalProgressedButNotComplete( int uiIndex, bool playProgressFeedback, Goal goal )
	{
		if( SupportsGoal( uiIndex ) == false ) return;

		if( playProgressFeedback )
		{
			StartCoroutine( Pause_ActivateGoalProgressed_Feedback( uiIndex, goal ) );
		}
	}

	/// <summary>
	/// After 1.5 seconds, it refreshes the goal panel if that goal's panel is open. Then it shows
	/// the progress popup with the goal's count text and completion state, plays the sound, and
	/// spawns particles on the empty button.
	/// </summary>
	IEnumerator Pause_ActivateGoalProgressed_Feedback( int uiIndex, Goal goal )
	{
		yield return new WaitForSeconds( 1.5f );

		if( goal == null ) yield break;

		// Update the DB if the panel is actively showing.
		if( m_activeGoalInfoPanel == uiIndex )
		{
			GoalManager.SetGoalInfoPanelTextAndState( uiIndex );
		}

		// Show success popup with details.
		GoalProgressPopups[ uiIndex ].Show( goal.CountLabelText, goal.Complete );

		Singleton<AudioManager>.Instance.Play( Singleton<AudioManager>.Instance.SFX_QuestProgressed, 1.0f );
		Globals.CreateUIParticles( "ParticleRoot_GoalProgressUI", GoalButtons_Empty[ uiIndex ] );
	}

	/// <summary>
	/// Star re-tally is scheduled at twice the feedback delay. With a delay of 1, feedback starts
	/// at 1 second and re-tally runs at 2.
	/// </summary>
	public void CompleteGoal( int uiIndex, Goal goal, float delay ){
		if( SupportsGoal( uiIndex ) == false ) return;

		StartCoroutine( Pause_ActivateGoalCompleteFeedback( uiIndex, goal, delay ) );
		StartCoroutine( Event_RetallyTotalStarCount( delay * 2 ) );
	}

	/// <summary>
	/// Timeline from the call: wait for the delay, then swap the button to full with a popup, sound
	/// and particles, unless the level is already complete. Next, 1.5 seconds later, drop the
	/// reward if the level has a goal reward prefab. Then, 1.5 seconds after that, update the home
	/// star tally if in a home area. With a delay of 1 in a home area with a prefab, these steps
	/// land at 1, 2.5 and 4 seconds.
	/// </summary>
	private IEnumerator Pause_ActivateGoalCompleteFeedback( int uiIndex, Goal goal, float delay ){
		yield return new WaitForSeconds( delay );

		if( goal == null ) yield break;

		// Don't bother with FX if the goal has already been taken.
		bool goalAlreadyTaken = ( Game.Instance.CurrentLevel.State == LevelStateID.Complete );
		if( goalAlreadyTaken == false ){

			// Change state of goal button to full.
			GoalButtons_Full[ uiIndex ].SetActive( true );
			GoalButtons_Empty[ uiIndex ].SetActive( false );

			// Update the DB if the panel is actively showing.
			if( m_activeGoalInfoPanel == uiIndex ){
				GoalManager.SetGoalInfoPanelTextAndState( uiIndex );
			}

			// Show success popup with details.
			GoalProgressPopups[ uiIndex ].Show( goal.CountLabelText, goal.Complete );


			Singleton<AudioManager>.Instance.Play( Singleton<AudioManager>.Instance.SFX_QuestComplete, 1.0f );
			Globals.CreateUIParticles( "ParticleRoot_GoalCompleteUI", GoalButtons_Full[ uiIndex ] );
		}

		// Create reward object.
		if( Game.Instance.CurrentLevel.Data.GoalRewardPrefab != null ){
			yield return new WaitForSeconds( 1.5f );

			if( goal == null ) yield break;
			goal.DropReward();
		}

		// See if we should update the home star tally.
		if( Game.InAHomeArea ){
			yield return new WaitForSeconds( 1.5f );

			if( goal == null ) yield break;
			TryUpdateHomeStarTally( true );
		}
	}

	/// <summary>
	/// Runs after the win banner. The banner is hidden first. Challenge levels go straight to the
	/// challenge victory screen. Others show the bring-home menu and chest HUD, or skip directly to
	/// BringHomeMenuDone.
	/// </summary>
	public static void SetUpBringHomeMenuState()
	{
		Singleton< InLevel_UIEventHandler >.Instance.Headline_LevelCompleteBanner.SetActive(false);
		if(Singleton< InLevel_UIEventHandler >.Instance.isChallengeLevel)
		{
			ShowChallengeComplete();
			return;
		}
		
		if( ShouldShowBringHomeMenu() )
		{
			Component_NGUI_BringHomeMenu.TriggerBringHomeMenu();
			Component_NGUI_VictoryChestsEntryButton.ShowChestHUD(true);
		}
		else
		{
			// Don't show the Bring Home Menu - flow to rewards.
			Game.Instance.CurrentLevel.BringHomeMenuDone();
		}
	}

	/// <summary>
	/// Initialises the victory panel with the challenge reward before activating it. It then sends
	/// the "victory" funnel event with the seconds left.
	/// </summary>
	public static void ShowChallengeComplete()
	{
		Singleton< InLevel_UIEventHandler >.Instance.ChallengeVictory.Init(Game.Instance.CurrentLevel.Data.GetChallengeV2Data().Reward);
		Singleton< InLevel_UIEventHandler >.Instance.ChallengeVictory.gameObject.SetActive(true);
		Singleton< AudioManager >.Instance.Play(Singleton<AudioManager>.Instance.SFX_ShowChallengeRewards, 1.0f );
		GGAnalyticsHelper.SendChallengeFunnelEvent(Game.Instance.CurrentLevel.ID, "victory", Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds);
	}

	/// <summary>
	/// Requires both that the level offers pick-and-choose rewards and that
	/// LevelDataManager.UnlockedRewardsYet returns true.
	/// </summary>
	static bool ShouldShowBringHomeMenu(){
		// Only show the menu if a) this is a bring home level, and b) player has not already selected their bring home monster.
		if( Game.Instance.CurrentLevel.Data.HasPickAndChooseRewards == false )
		{
			return false;
		}

		return LevelDataManager.UnlockedRewardsYet();
	}

	// Player clicks done with bring home menu.
	public void DoneWithBringHomeMenuClicked(){
		// With no save data, the reward count is set to -1. Otherwise it is set to the number of
		// chosen drawn objects, the level is flagged as saved to prevent double-saving, and the
		// data is saved. Tracking and hiding then run in both cases before control returns to the
		// level via BringHomeMenuDone.
		GGAnalyticsHelper.SendUIEvent( "BringHomeMenu", "DoneWithBringHomeMenu" );

		SaveData_BringHome data = Component_NGUI_BringHomeMenu.GetSaveDataObject();
		// Mark how many items will be saved in the level.
		if( data == null ){
			Component_NGUI_LevelLootWorldButton.CurrentLevelRewardCount = -1;
		}
		else{
			Component_NGUI_LevelLootWorldButton.CurrentLevelRewardCount = data.m_drawnObjectsData.Count;

			// Mark the level to prevent us from double-saving drops.
			Game.Instance.CurrentLevel.RewardsSavedToFile = true;

			// Send the new monsters to the inbox.
			GGSaveLoad.SaveBringHomeData( data );
		}
		Component_NGUI_BringHomeMenu.TrackSelectedPurchases();

		// Hide menu.
		Component_NGUI_BringHomeMenu.HideMenu();

		// Flow back to the LevelCompleteManager. "Done with Bring Home Menu".
		Game.Instance.CurrentLevel.BringHomeMenuDone();
	}

	/// <summary>
	/// Used on a level win to clear the HUD down to level-end UI. HideEventButton also stops the
	/// reconnection poller. The goal buttons, currency bars and all managed HUD spots are hidden.
	/// </summary>
	public void HideNonLevelWinUI()
	{
		UberShopButton.gameObject.SetActive(false);
		// UI
		Obj_HomeArea_ExitToWorldButton.SetActive( false );
		Obj_NormalLevel_ExitButton    .SetActive( false );
		Obj_DragonBookButton          .SetActive( false );
		// The discuss button is touched only when it exists and has a container.
		if (Discuss_Button.Exists && Discuss_Button.Instance.ButtonContainerObj != null)
		{
			Discuss_Button.Instance.ButtonContainerObj.SetActive(false);
		}
		ScoreLabel.gameObject.SetActive( false );
		foreach(GameObject obj in GoalStarNewLabels)
			obj.SetActive(false);
		ObjectInfoBar_ShowHideButton  .SetActive( false );
		ObjectInforBar_Container      .SetActive( false );
		TomeTipContainer              .SetActive( false );
		HideEventButton();
		CompetitionEventButton.gameObject.SetActive(false);

		Obj_Bar_Coins                 .SetActive( false );
		Obj_Bar_Stone                 .SetActive( false );
		Obj_ChalicesEnergy            .SetActive( false );
		Obj_PointsArea                .SetActive( false );
		ScrollLockButton.gameObject.SetActive(false);
		Singleton<HUDButtonSpotManager>.Instance.HideAll();

		// Level goals.
		foreach( GameObject buttonObj in GoalButtons_Empty ) buttonObj.SetActive( false );
		foreach( GameObject buttonObj in GoalButtons_Full  ) buttonObj.SetActive( false );
		ModalChallengeLevelsShopTutorial.Hide();
	}

	public void ShowTimedBonusObjectOffer( GGAlarmClock alarmClock, float timeRemaining )
	{
		TimedBonusModal.Show( alarmClock, timeRemaining );
	}

	public void ShowDailyPassConfirmation( PremiumCurrencyPackDefinition def )
	{
		Modal_DailyPassConfirm.ShowForSubscription( def );
	}

	/// <summary>
	/// Sets the label before showing the headline; the false argument is forwarded to the
	/// transitioner's Show.
	/// </summary>
	public void ShowBanner(string text){
		HeadlineGeneric_Label.text = text;
		HeadlineGeneric_Transitioner.Show(false);
	}

	/// <summary>
	/// Fills "{0}" in the localized body with the level's completed goal count. With 7 completed
	/// goals, "{0}" becomes "7". It opens a one-button modal tagged "Tutorial_GoalStar".
	/// </summary>
	public void StarTallyTapped(){
		int starCount = Game.Instance.CurrentLevel.Data.GoalsCompleteInAllChains;

		string whatTallyMeans = I2.Loc.ScriptLocalization.Script.Dialog_CampStarTally_Body;
		whatTallyMeans = whatTallyMeans.Replace( "{0}", starCount.ToString() );

		GuiManager.ShowModal_1Button(
			I2.Loc.ScriptLocalization.Script.Dialog_LevelStarsEarned_Title,
			whatTallyMeans,
			I2.Loc.ScriptLocalization.Script.Button_Sweet,
			true,
			"Tutorial_GoalStar"
			);
	}

	/// <summary>
	/// Public entry point to the private tally update.
	/// </summary>
	public void ForceUpdateHomeStarTally(bool playFeedback = false){
		TryUpdateHomeStarTally(playFeedback);
	}

	/// <summary>
	/// The tally hides outside home areas, when no goals are complete across all chains, or when
	/// the new dragon sleeping mode is active. Otherwise it shows the count and, when requested,
	/// plays rays, sound and a punch-scale tween.
	/// </summary>
	void TryUpdateHomeStarTally( bool playFeedback = false ){
		if(
			Game.InAHomeArea == false ||
			Game.Instance.CurrentLevel.Data.GoalsCompleteInAllChains == 0 ||
			MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE // hide star tally for region 6 release
		)
		{
			StarTally_Obj.SetActive( false );
			return;
		}

		StarTally_Obj.SetActive( true );
		StarTally_Label.text = Game.Instance.CurrentLevel.Data.GoalsCompleteInAllChains.ToString();

		// Feedback.
		if( playFeedback ){
			StarTally_RaysTransitioner.Show();
			Singleton<AudioManager>.Instance.PlayAtGui( Singleton<AudioManager>.Instance.SFX_HomeStarCountIncreased, StarTally_Obj );
			Tween.PunchScale( StarTally_Label.gameObject, "PunchStarTally" );
		}
	}

	/// <summary>
	/// After the delay, the star total is re-tallied only if the player is still in a home area.
	/// </summary>
	IEnumerator Event_RetallyTotalStarCount( float delay ){
		yield return new WaitForSeconds( delay );
		if( Game.InAHomeArea == false ) yield break;

		LevelDataManager.ReTallyNumStarsEarned(true);
	}

	/// <summary>
	/// The timed offer modal gets the current offer, the event's resource id, and the localized
	/// price of the timed event offer pack.
	/// </summary>
	public void OpenEventTimedOffer()
	{
		EventTimedOfferModal.Show(GGEventManager.Instance.GetCurrentOffer(),
			GGEventManager.Instance.GetCurrentEvent().GetResourceId(),
			PremiumCurrencyPackDefinition.GetTimedEventOffer().LocalizedCost);
	}

	public void ShowTimedBundle(BundleData bundleData)
	{
		ModalTimedBundle.Show(bundleData);
	}

	public void ShowChallengeLevelsShopTutorialBackground()
	{
		ModalChallengeLevelsShopTutorial.Show();
	}

	public void HideChallengeLevelsShopTutorialBackground()
	{
		ModalChallengeLevelsShopTutorial.Hide();
	}

	public void ShowProgressionDupeOffer(DrawnObject glassCase, GameObject itemInsideCase)
	{
		Modal_ProgressionDupeOffer.Show(glassCase, itemInsideCase);
	}

	/// <summary>
	/// Offline taps, or taps with no competition, are ignored. In countdown, a fixed teaser with
	/// the "ancient_games_teaser" sprite is shown. While live, players who have not entered get the
	/// welcome screen with leaderboard rewards; entered players get the enter modal plus the
	/// leaderboard. When finished, only analytics are sent.
	/// </summary>
	public void CompetitionEventButtonClicked(){
		if (CompetitionEventButton.GetIsOffline()){
			return;
		}

		var competitionEventDefinition = GGEventManager.Instance.GetCompetitionDefinition();
		if(competitionEventDefinition == null)
			return;

		GGAnalyticsHelper.SendEventFunnelEvent(competitionEventDefinition.GetEventName(), "click");

		switch (competitionEventDefinition.GetCompetitionState()){
			case GGCompetitionDefinition.CompetitionState.Countdown:
			{
				GGAnalyticsHelper.SendEventFunnelEvent(competitionEventDefinition.GetEventName(), "pre_event");
				ShowEventTeaser(I2.Loc.ScriptLocalization.Script.Competition_Dec_2017_Name, true,
				                GGEventDefinition.FormatTimeSpan(competitionEventDefinition.GetTimeUntilEventStarts()),
				                null, null, "ancient_games_teaser");
				break;
			}
			
			case GGCompetitionDefinition.CompetitionState.Live:
			{
				if(!GGEventManager.Instance.HasPlayerEnteredCurrentCompetitionEvent())
				{
					CompetitionWelcome.Init(GGEventManager.Instance.GetCompetitionDefinition().GetEventData().leaderboard_rewards);
				}
				else 
				{
					CompetitionEnterModal.Show();

					CompetitionLeaderboardModal.Show(GGEventManager.Instance.GetCompetitionDefinition().GetEventData().leaderboard_key);
				}
				break;
			}

			case GGCompetitionDefinition.CompetitionState.Finished:
			{
				GGAnalyticsHelper.SendEventFunnelEvent(competitionEventDefinition.GetEventName(), "over");
				break;
			}
		}
	}

	public void ShowCompetitionSetNameModal()
	{
		CompetitionSetNameModal.Show();
	}

	public void ForceObjectInfoOpenAndShowInfo(MatchObjectDefinition definition)
	{
		ObjectInfoBar.ShowForDefinition(definition);
	}

	public void ShowBoosterShop(BrataRen.MergeDragons.BrataRen.Game.EventsKind2.GGBoosterType GGBoosterType)
	{
		Modal_BoosterShop.Show(GGBoosterType);
	}

	/// <summary>
	/// Hides both the enter modal and the leaderboard modal opened together by the live competition
	/// path.
	/// </summary>
	public void CloseCompetitionModal()
	{
		CompetitionEnterModal.gameObject.SetActive(false);
		CompetitionLeaderboardModal.gameObject.SetActive(false);
	}

	/// <summary>
	/// While the challenge shop tutorial is at its show-shop-button step, the tutorial backdrop is
	/// hidden and the shop grid cleared first. The shop opens only if it is not already active.
	/// </summary>
	public void ShowUberShop()
	{
		if(MergeDragonsAppConfig.CHALLENGE_LEVELS_ENABLED && Singleton< GGChallengeLevelController >.Instance.ShopTutorialState == GGChallengeLevelController.TutorialState.ShowShopButton)
		{
			HideChallengeLevelsShopTutorialBackground();
			Component_NGUI_ShopMenu.ClearGrid();
		}
		if(!UberShop.gameObject.activeSelf)
		{
			UberShop.Show();
		}
	}

	/// <summary>
	/// The pip count is the sum of the four shop counts; for example 2 timed, 1 build, 0 shop and 3
	/// egg gives 6. All shop pips are refreshed before the button's pip is set.
	/// </summary>
	public void RefreshUberShop()
	{
		int countForPip = Component_NGUI_TimedShopMenu.TimedShopCount + Component_NGUI_BuildMenu.BuildShopCount + Component_NGUI_ShopMenu.ShopCount + Component_NGUI_ShopMenu.EggShopCount;
		var instance = Singleton<InLevel_UIEventHandler>.Instance;
		instance.UberShop.RefreshAllPips();
		UberShopButton.SetPipStatus (countForPip);
	}

	/// <summary>
	/// Shows the goal bubble after a tip ends, unless CurrentLevelReady already showed it.
	/// </summary>
	public void OnTomeTipFinish()
	{
		if(didShowEzraHudQuestDialog)
			return;

		var levelData = Game.Instance.CurrentLevel.Data;
		ezraHud.ShowGoalBubble(levelData.LevelCompletion_PrefabName, levelData.LevelCompletion_PrefabAmount);
	}

	/// <summary>
	/// Only in a home area. When the first dragon animation ends, the naming popup opens for the
	/// first entry in Monster.Monsters.
	/// </summary>
	public void PlayFirstDragonAnimation()
	{
		if(Game.InAHomeArea)
		{
			firstDragonAnim.Show(()=>{
				var firstDragon = Monster.Monsters[0];
				firstDragonPopup.ShowFor(firstDragon, null);
			});
		}
	}
	public void PlayEzraFireworks()
	{
		StartCoroutine(Co_PlayEzraFireworks());
	}
	/// <summary>
	/// Fires one centred firework, then up to five offset ones at random 0.2 to 0.4 second gaps,
	/// six in total. It stops early once the game leaves a level or home.
	/// </summary>
	IEnumerator Co_PlayEzraFireworks()
	{
		PlaySingleFirework(false);

		for(int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(Globals.Random(0.2f,0.4f));
			if(!Game.InLevelOrHome)
				yield break;

			PlaySingleFirework(true);
		}
	}
	/// <summary>
	/// Spawns the fireworks prefab. Offset ones move by a random X in -2..2 and Y in -1..3, with Z
	/// unchanged. Every firework plays a random sound from the firework bundle.
	/// </summary>
	void PlaySingleFirework(bool offset = false)
	{
		var fake = Globals.CreateFromPrefab("FireworksFX");
		if(offset)
		{
			float X = Globals.Random(-2f, 2f);
			float Y = Globals.Random(-1f, 3f);
			fake.transform.position = new Vector3(fake.transform.position.x + X, fake.transform.position.y + Y, fake.transform.position.z);
		}
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_EzraAppear_Fireworks, BundlePlayTypeID.Random);
	}
}
