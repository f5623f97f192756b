using System;
using UnityEngine;
using System.Collections.Generic;
using GameSparks.Core;
using Newtonsoft.Json;
using System.Linq;
using BrataRen.Framework.Services;
using System.Text;
using Facebook.Unity;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Core;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Utilities;
using BrataRen.Framework.Core.EventSystem;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// This class is responsible for providing all the social
	/// friends features of the game.  
	/// </summary>
	public class GGSocialFriendsService : AbstractService, ISocialModuleFriendService
	{
		#region SERVICE DEPENDENCIES
		[ServiceDependency(typeof(IPersistencyService))]
		IPersistencyService persistencyService;
		#endregion

		// Local storage keys
		private const string PERSISTENCY_KEY__LOCAL_GIFT_SENT_USERS = "";			// Key for gift recipients local storage

		// Local variables
		private bool socialModuleEnabledForUserFlag = false;						// Is the social module enabled for the user

		private GGUserModel ownPlayer = null;										// Reference to own user GGUserModel

		private List<GGUserModel> activeFriendsListLocalCopy = null;				// Local list of active friends for the user

		private List<GGUserModel> hiddenFriendsListLocalCopy = null;				// Local list of hidden friends for the user

        private List<GGUserModel> blockedPlayersListLocalCopy = null;               // Local list of blocked sparkle players for the user

        private List<GGGiftRequestModel> sentGiftRequestListLocalCopy = new List<GGGiftRequestModel>();		// Local list of sent gift requests

		private List<GGGiftRequestModel> receivedGiftRequestListLocalCopy = null;	// Local list of received gift requests

		private List<GGFriendRequestModel> receivedFriendRequestsListLocalCopy = null;	// Local list of received friend requests

		private const int NUMBER_OF_GIFTS_TO_SEND = 5;								// Max number of gifts to send per cooldown

		public GGSocialFriendsService() : base(null)
		{
		}

		/// <summary>
		/// Gift, invite and find-friends counters and reset times live on the player object, not in
		/// this service, so they are kept with the player's data rather than per instance.
		/// </summary>
		private int _giftsSent {
			get {
				return Game.Instance.player.giftsSent;
			}
			set {
                Game.Instance.player.giftsSent = value;
			}
		}

		/// <summary>
		/// Reset times are stored as raw ticks. A stored value of 0 reads back as
		/// DateTime.MinValue, which is always in the past, so no cooldown is active until one is
		/// started.
		/// </summary>
		private DateTime _timeStampOfGiftReset {
			get {
                return new DateTime(Game.Instance.player.giftResetTime);
			}
			set {
                Game.Instance.player.giftResetTime = value.Ticks;
			}
		}

		/// <summary>
		/// Clamped at zero so the count never goes negative. For example, with a limit of 5, 3 sent
		/// gives 2 and 6 sent gives 0.
		/// </summary>
		private int _numberOfGiftsLeftToSend {
			get {
				return (int)Mathf.Max (NUMBER_OF_GIFTS_TO_SEND - _giftsSent, 0);
			}
		}

		private DateTime _timestampOfFindFriendsReset {
			get {
                return new DateTime(Game.Instance.player.findFriendsResetTime);
			}
			set {
				Game.Instance.player.findFriendsResetTime = value.Ticks;
			}
		}

		private List<string> _cachedFindFriendsIdsList
		{
			get 
			{
				return Game.Instance.player.cachedFindFriendsIds;
			}
			set 
			{
				Game.Instance.player.cachedFindFriendsIds = value;
			}
		}

		private DateTime _timestampOfInviteReset {
			get {
                return new DateTime(Game.Instance.player.inviteResetTime);
			}
			set {
                Game.Instance.player.inviteResetTime = value.Ticks;
			}
		}

		private int _numberOfInvitesSent {
			get {
				return Game.Instance.player.invitesSent;
			}
			set {
				Game.Instance.player.invitesSent = value;
			}
		}

        private List<string> giftSentDuringCooldownUserIDLocalPersistedList = new List<string>();  // List of persisted gifts sent during cooldown

        /// <summary>
        /// Restores the ids of players gifted during the current gifting window, kept in local
        /// storage as a JSON string array so they survive a restart. Storage holding JSON "null"
        /// gives a null list, which is replaced by an empty one.
        /// </summary>
        public void Awake()
        {
            string userIDsPersisted = persistencyService.GetString(PERSISTENCY_KEY__LOCAL_GIFT_SENT_USERS);
            if (!string.IsNullOrEmpty(userIDsPersisted))
            {
                giftSentDuringCooldownUserIDLocalPersistedList = JsonConvert.DeserializeObject<List<string>>(userIDsPersisted);
                if (giftSentDuringCooldownUserIDLocalPersistedList == null)
                {
                    giftSentDuringCooldownUserIDLocalPersistedList = new List<string>();
                }
            }
            else
            {
                // With nothing stored, an empty JSON array is written so later reads find a valid
                // list.
                if (giftSentDuringCooldownUserIDLocalPersistedList == null)
                {
                    giftSentDuringCooldownUserIDLocalPersistedList = new List<string>();
                }
                persistencyService.SetString(PERSISTENCY_KEY__LOCAL_GIFT_SENT_USERS, JsonConvert.SerializeObject(giftSentDuringCooldownUserIDLocalPersistedList));
            }
        }

		/// <summary>
		/// Unity START function.  Called once on instantiation.
		/// </summary>
		public void Start()
		{
			// The social module is only switched on after backend sign-in, so this service waits
			// for the auth-success event instead of calling the backend here.
			EventDispatcher.AddEventListener("ggevent-gbs-auth-success", gbsAuthenticatedEventHandler);
		}

		/// <summary>
		/// Unity DESTROY function.  Called once on destroy.
		/// </summary>
		public void Destroy()
		{

		}

		/// <summary>
		/// Event handler for GBS authentication success event.  GG-Splash Service dispatches this event when GBS authentication succeeds.
		/// </summary>
		private void gbsAuthenticatedEventHandler(string i_eventType, Dictionary<string, object> i_eventPayload)
		{
			// Enabling the social module for player by calling the GBS SocialModule on successful GBS authentication.
			GameBackend.MDSocialModule.EnableSocialModuleForPlayer(new EnableSocialModuleForPlayerRequest(
				(EnableSocialModuleForPlayerResponse i_response) => {

				// Remove the listener since this is a one time event
				EventDispatcher.RemoveEventListener("ggevent-gbs-auth-success", gbsAuthenticatedEventHandler);

				// Set local flag to indicate that the module is enabled for the user
				socialModuleEnabledForUserFlag = true;

				// Log
				logger.Info("Social module is enabled for current user!");

				// Keep a local copy of the player's own user model
				ownPlayer = (i_response.PlayerProfile != null) ? ConvertPlayerProfileROToUserModel(i_response.PlayerProfile, true) : null;
			},
			(GameBackendServiceException i_error) => {

				// On failure (for some reason such as invalid app key is not setup), social module will not be activated and social module features will be disabled in game.

				// Remove the listener since this is a one time event
				EventDispatcher.RemoveEventListener("ggevent-gbs-auth-success", gbsAuthenticatedEventHandler);

				// Set the local flag to indicate that the module is not enabled for the user
				socialModuleEnabledForUserFlag = false;

				// Log
				logger.Info("Social module is not enabled properly for current user! Please disable features...");

				// Keep a local copy of the player's own user model
				ownPlayer = null;
			}));
		}

		/* ISocialModuleService function implementations ... Functions are in order of how they appear in the ISocialModuleService interface. */

		/// <summary>
		/// Checks if the social module is enabled properly for the user.  This is important to know to be able to disable social modules when necessary.
		/// </summary>
		/// <returns><c>true</c> if this instance is social module enabled; otherwise, <c>false</c>.</returns>
		public bool IsSocialModuleEnabled()
		{
			return socialModuleEnabledForUserFlag;
		}

		/// <summary>
		/// Gets the player's own user profile model
		/// </summary>
		/// <returns>The profile model for the player her or himself</returns>
		public GGUserModel GetMyUserModel()
		{
			return ownPlayer;
		}

		#region IUSER SERVICE functions

		/// <summary>
		/// This function determines whether the player has setup a camp name.
		/// </summary>
		/// <returns><c>true</c>, if campName has been setup.<c>false</c> otherwise.</returns>
		public bool HasCampProfileBeenSet()
		{ 
			return ownPlayer != null && !String.IsNullOrEmpty( ownPlayer.CampName );
		}

        public void SetUserStats(int i_dragonPower, int i_starCount, int i_score, int i_dragonsDiscovered, string i_bestLevelId, Action i_successCallback, Action i_errorCallback)
		{
			// Set the request parameters
			UpdatePlayerMetaProfileRequest updatePlayerMetaProfileRequest = new UpdatePlayerMetaProfileRequest(
                new PlayerMetaProfileRO(i_starCount, i_dragonPower, i_score, i_dragonsDiscovered, i_bestLevelId),
				(UpdatePlayerMetaProfileResponse i_response) => {

				// Keep a local copy of the player's own user model
                ownPlayer = ConvertPlayerProfileROToUserModel(i_response.PlayerProfile, false);

                if (i_successCallback != null)
                {
                    i_successCallback();
                }

			},
			(GameBackendServiceException i_error) => {

                if (i_errorCallback != null)
                {
                    i_errorCallback();
                }
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.UpdatePlayerMetaProfile(updatePlayerMetaProfileRequest);
		}

        public void SetProfileInfo(string i_campName, string i_profilePicUrl, Action i_successCallback, Action i_errorCallback)
		{
			// Set the request parameters
			UpdatePlayerProfileCampDataRequest request = new UpdatePlayerProfileCampDataRequest(i_campName, i_profilePicUrl,
				(UpdatePlayerProfileCampDataResponse i_response) => {

				// Keep a local copy of the player's own user model
				ownPlayer = ConvertPlayerProfileROToUserModel(i_response.PlayerProfile, false);

                if (i_successCallback != null)
                {
                    i_successCallback();
                }
			},
			(GameBackendServiceException i_error) => {

                if (i_errorCallback != null)
                {
                    i_errorCallback();
                }
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.UpdatePlayerProfileCampData(request);
		}

        public void GetFriendLists(Action<List<GGUserModel>, List<GGUserModel>, List<GGUserModel>> i_successCallback, Action i_errorCallback) {
			// Set the request parameters
			GetFriendListsRequest getFriendListsRequest = new GetFriendListsRequest(true, true, true,
				(GetFriendListsResponse i_response) => {
                    List<GGUserModel> activeFriendsList = ConvertFriendPlayerProfileListROToUserModelList(i_response.ActiveFriendsList);
                    List<GGUserModel> hiddenFriendsList = ConvertFriendPlayerProfileListROToUserModelList(i_response.HiddenFriendsList);
                    List<GGUserModel> blockedPlayersList = ConvertFriendPlayerProfileListROToUserModelList(i_response.BlockedPlayersList);

                    // The cached lists are copies, so a caller changing the returned lists does
                    // not change the cache.
                    activeFriendsListLocalCopy = (activeFriendsList != null) ? new List<GGUserModel>(activeFriendsList) : new List<GGUserModel>();
                    hiddenFriendsListLocalCopy = (hiddenFriendsList != null) ? new List<GGUserModel>(hiddenFriendsList) : new List<GGUserModel>();
                    blockedPlayersListLocalCopy = (blockedPlayersList != null) ? new List<GGUserModel>(blockedPlayersList) : new List<GGUserModel>();

                    i_successCallback (activeFriendsList, hiddenFriendsList, blockedPlayersList);
			},
			(GameBackendServiceException i_error) => {
                i_errorCallback ();
			});

            // Sending the request to GBS... The response comes async
            GameBackend.MDSocialModule.GetFriendLists(getFriendListsRequest);
		}

        public void GetGiftRequestLists(Action<List<GGGiftRequestModel>, List<GGGiftRequestModel>> i_successCallback, Action i_errorCallback,
                                        bool i_fetchReceivedGiftsListFlag = true, bool i_fetchSentGiftsListFlag = true)
		{
			// Set the request parameters
            GetGiftListsRequest getGiftListsRequest = new GetGiftListsRequest(i_fetchReceivedGiftsListFlag, i_fetchSentGiftsListFlag,
				(GetGiftListsResponse response) => {
					// The own user model is set only after the social module is enabled. Before
					// that it is null, and received and sent gift models carry a null own user.
					List<GGGiftRequestModel> sentGiftsList = ConvertGiftRequestROListToGGGiftRequestModelList(response.SentGiftsList, GetMyUserModel());
					List<GGGiftRequestModel> receivedGiftsList = ConvertGiftRequestROListToGGGiftRequestModelList(response.ReceivedGiftsList, GetMyUserModel());

					// Same caching rule as the friend lists: copies are kept, empty lists replace
					// nulls, and the callback gets the converted lists as they are.
					sentGiftRequestListLocalCopy = (sentGiftsList != null) ? new List<GGGiftRequestModel>(sentGiftsList) : new List<GGGiftRequestModel>();
					receivedGiftRequestListLocalCopy = (receivedGiftsList != null) ? new List<GGGiftRequestModel>(receivedGiftsList) : new List<GGGiftRequestModel>();

                    i_successCallback (receivedGiftsList, sentGiftsList);
			},
			(GameBackendServiceException i_error) => {
                i_errorCallback ();
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.GetGiftLists(getGiftListsRequest);
		}

        public void GetFriendsRequestsList(Action<List<GGFriendRequestModel>> i_successCallback, Action i_errorCallback)
		{
			// Set the request parameters
			GetFriendRequestsRequest getFriendRequestsRequest = new GetFriendRequestsRequest (
				(GetFriendRequestsResponse i_response) => {

					List<GGFriendRequestModel> activeFriendRequestList = ConvertActiveFriendRequestROListToGGFriendRequestModelList(i_response.ActiveFriendRequestsList, GetMyUserModel());

					receivedFriendRequestsListLocalCopy = (activeFriendRequestList != null) ? new List<GGFriendRequestModel> (activeFriendRequestList) : new List<GGFriendRequestModel> ();

					// Players who already have a pending request from us are removed from the
					// cached suggestions so they are not offered again.
					RemoveFromCachedFindFriendsIdsList(i_response.ActiveSentFriendRequestsIDList);

				i_successCallback (activeFriendRequestList);
			},
			(GameBackendServiceException i_error) => {
				i_errorCallback ();
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.GetFriendRequests(getFriendRequestsRequest);
		}

		private void RemoveFromCachedFindFriendsIdsList(List<string> i_playerIDs)
		{
			// Skips the work when either list is null or empty.
			if (i_playerIDs != null && i_playerIDs.Count > 0 && _cachedFindFriendsIdsList != null && _cachedFindFriendsIdsList.Count > 0) 
			{
				// Except has set semantics, so duplicate ids in the cache are collapsed as well as
				// the matching ones removed.
				_cachedFindFriendsIdsList = _cachedFindFriendsIdsList.Except(i_playerIDs).ToList();
			}
		}

		public int GetNumberOfGiftsLeftToSend()
		{
			CheckForEndOfCooldown();
			return _numberOfGiftsLeftToSend;
		}

		/// <summary>
		/// Resets only when the whole daily allowance is used up and the cooldown has passed. A
		/// player who sent fewer than the limit keeps their count, and the recipient lists are not
		/// cleared.
		/// </summary>
		public void CheckForEndOfCooldown()
		{
			if (_numberOfGiftsLeftToSend <= 0 && !IsGiftingInCooldown())
			{
				// reset it
				_giftsSent = 0;
                ownPlayer?.GiftRecipients.Clear();
                if (giftSentDuringCooldownUserIDLocalPersistedList == null)
                {
                    giftSentDuringCooldownUserIDLocalPersistedList = new List<string>();
                }
                else
                {
                    giftSentDuringCooldownUserIDLocalPersistedList.Clear();
                }
                // The cleared list is written back at once so a restart does not bring back last
                // window's recipients.
                persistencyService.SetString(PERSISTENCY_KEY__LOCAL_GIFT_SENT_USERS, JsonConvert.SerializeObject(giftSentDuringCooldownUserIDLocalPersistedList));
			}
		}

        public void SendGiftToUser(GGUserModel i_user, GGGiftModel i_gift, Action i_successCallback, Action i_errorCallback)
		{
			// When no gifts are left or this user is already in the cooldown list, no request is
			// made and neither callback is invoked.
			if(_numberOfGiftsLeftToSend > 0 && !HasUserBeenSentGiftAndInCooldown(i_user))
			{
                // Set the request parameters
                SendGiftRequest sendGiftRequest = new SendGiftRequest(i_gift.PlayerId, i_gift.GiftId,
                    (SendGiftResponse i_response) =>
                    {
					// The counter only moves on a server-confirmed send, so failed requests do not
					// use up the allowance.
					_giftsSent++;

					// Last gift has been sent, lets start the cooldown
                    if (_numberOfGiftsLeftToSend == 0)
                    {
						// start the cooldown
						StartGiftingCooldown();
					}

						// Keeps the local sent list current without refetching, so later checks
						// against it see this gift right away.
						sentGiftRequestListLocalCopy.Add(new GGGiftRequestModel(i_user, ownPlayer, string.Empty,i_gift.GiftId));

                        //GiftRecipients are not being stored on server. Store it in the Local Player's prefs
                        if (giftSentDuringCooldownUserIDLocalPersistedList == null)
                        {
                            giftSentDuringCooldownUserIDLocalPersistedList = new List<string>();
                        }
                        // The id is persisted on every successful send. CheckForEndOfCooldown is
                        // the only place here that clears the list.
                        giftSentDuringCooldownUserIDLocalPersistedList.Add(i_user.PlayerID);
                        persistencyService.SetString(PERSISTENCY_KEY__LOCAL_GIFT_SENT_USERS, JsonConvert.SerializeObject(giftSentDuringCooldownUserIDLocalPersistedList));

                        i_successCallback ();
                    },
                    (GameBackendServiceException i_error) => {
                        i_errorCallback ();
					});

				// Sending the request to GBS... The response comes async
				GameBackend.MDSocialModule.SendGift(sendGiftRequest);
			}
		}

        public void RespondGiftRequest(GGGiftModel i_gift, int i_responseType, Action<string, int> i_successCallback, Action i_errorCallback)
		{
			// Set the request parameters
			RespondGiftRequestRequest respondGiftRequestRequest = new RespondGiftRequestRequest(i_gift.GiftRequestKey, i_responseType,
				(RespondGiftRequestResponse i_response) => {
				i_successCallback (i_response.GiftKey, i_response.ResponseType);
			},
			(GameBackendServiceException i_error) => {
				// On failure
				i_errorCallback ();
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.RespondGiftRequest(respondGiftRequestRequest);
		}

        public void RespondGiftRequestBulk(int i_responseType, Action<List<string>, int> i_successCallback, Action i_errorCallback)
        {
            // Set the request parameters
            RespondGiftRequestBulkRequest respondGiftRequestBulkRequest = new RespondGiftRequestBulkRequest(i_responseType,
                (RespondGiftRequestBulkResponse i_response) => {
                    i_successCallback (i_response.GiftKeys, i_response.ResponseType);
                },
                (GameBackendServiceException i_error) => {
                    i_errorCallback ();
                });

            // Sending the request to GBS... The response comes async
            GameBackend.MDSocialModule.RespondGiftRequestBulk(respondGiftRequestBulkRequest);
        }

		private void StartGiftingCooldown()
		{
			_giftsSent ++;
			// The cooldown ends one day after the server-adjusted current time. For example, a
			// server offset of +30 s at 10:00:00 UTC gives an end of 10:00:30 the next day.
			_timeStampOfGiftReset = DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta).AddDays (1);
		}

		public bool IsGiftingInCooldown()
		{
			return TimeUntilGiftingCooldownEnds() > TimeSpan.Zero;
		}

		public string GetFormattedGiftCooldown()
		{
			// Converted to float seconds for the timer display helper.
			var timeRemaining = (float)TimeUntilGiftingCooldownEnds().TotalSeconds;
			return string.Format(I2.Loc.ScriptLocalization.Script.Event_Camp_Side_Button_Before, ("\n" + Timer.GetDisplayString(timeRemaining, false)));
		}

		/// <summary>
		/// Uses the same server-adjusted clock as the one that set the reset time, so changing the
		/// device clock does not shift it. A negative result means the cooldown is over.
		/// </summary>
		private TimeSpan TimeUntilGiftingCooldownEnds()
		{
			DateTime now = DateTime.UtcNow;
			now = now.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
			return _timeStampOfGiftReset - now;
		}


        public void InviteFriend(GGUserModel i_toUser, string i_friendSource, Action<GGFriendRequestModel> i_successCallback, Action i_errorCallback)
		{
			// Set the request parameters
			SendFriendRequestRequest sendFriendRequestRequest = new SendFriendRequestRequest(i_toUser.PlayerID, i_friendSource,
				(SendFriendRequestResponse i_response) => {

					GGAnalyticsHelper.SendFriendsEvent("add_friend", i_toUser.PlayerID, null);

					i_successCallback (ConvertFriendRequestROToGGFriendRequestModel(i_response.SendFriendRequest, GetMyUserModel(), i_toUser));

					//Remove that user from Find Friends Id list so that he does not appear in future queries
					if(_cachedFindFriendsIdsList.Contains(i_toUser.PlayerID))
						_cachedFindFriendsIdsList = _cachedFindFriendsIdsList.Where(x=>(!String.IsNullOrEmpty(x) && x != i_toUser.PlayerID)).ToList();
			},
			(GameBackendServiceException i_error) => {
				i_errorCallback ();
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.SendFriendRequest(sendFriendRequestRequest);
		}		


        public void RespondFriendRequest(GGFriendRequestModel i_friendRequest, int i_responseType, Action<string> i_successCallback, Action i_errorCallback)
		{
			// Set the request parameters
			RespondFriendRequestRequest respondFriendRequestRequest = new RespondFriendRequestRequest(i_friendRequest.RequestKey, i_responseType,
				(RespondFriendRequestResponse i_response) => {
                    i_successCallback (i_response.RequestKey);
			},
			(GameBackendServiceException i_error) => {
				// On failure
				i_errorCallback ();
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.RespondFriendRequest(respondFriendRequestRequest);
		}


		public string GetFormattedFindFriendsCooldown()
		{
			return GGEventDefinition.FormatTimeSpan(GetTimeUntilFindFriendsCooldownEnds());
		}

		private TimeSpan GetTimeUntilFindFriendsCooldownEnds()
		{
			DateTime now = DateTime.UtcNow;
			now = now.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
			return _timestampOfFindFriendsReset - now;
		}

		private bool IsFindFriendsResetInCooldown()
		{
			return GetTimeUntilFindFriendsCooldownEnds() > TimeSpan.Zero;
		}

		private void ResetFindFriendsCooldown()
		{
			DateTime now = DateTime.UtcNow;
			// Find-friends suggestions are refreshed at most once per day, measured on the
			// server-adjusted clock.
			_timestampOfFindFriendsReset = now.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta).AddDays(1);
		}


        public void GetUserByTag(string i_tag, Action<GGUserModel> i_successCallback, Action i_errorCallback)
        {
			// Set the request parameters
			GetPlayerProfileByTagGBSRequest getPlayerProfileByTagGBSRequest = new GetPlayerProfileByTagGBSRequest(i_tag,
				(GetPlayerProfileByTagGBSResponse i_response) => {
				// On success
                if (i_response.PlayerProfile != null)
                {
                    GGUserModel userModel = ConvertPlayerProfileROToUserModel(i_response.PlayerProfile, false);

                    i_successCallback (userModel);
                }
                else
                {
                    i_errorCallback ();
                }
			},
			(GameBackendServiceException i_error) => {
                i_errorCallback ();
			});

			// Sending the request to GBS... The response comes async
			GameBackend.MDSocialModule.GetPlayerProfileByTag(getPlayerProfileByTagGBSRequest);
        }


        public void VisitCamp(GGUserModel i_user, Action i_successCallback, Action i_errorCallback)
		{
            // A null user fails at once through the error callback, with no backend call.
            if (i_user != null)
            {
                GetPlayerCampDataRequest getPlayerCampDataRequest = new GetPlayerCampDataRequest(i_user.PlayerID,
                    (GetPlayerCampDataResponse i_response) =>
                    {
                        // The friend's home and monster save data are wrapped together and handed
                        // to the game to load as a read-only camp visit.
                        GGFriendCamp kamp = new GGFriendCamp(i_response.PlayerHomeSaveData, i_response.PlayerMonstersSaveData);

                        Game.Instance.LoadFriendCamp(i_user, kamp);

                        i_successCallback();
                    },
                    (GameBackendServiceException i_error) =>
                    {
                        i_errorCallback();
                    });

                // Sending the request to GBS... The response comes async
                GameBackend.MDSocialModule.GetPlayerCampData(getPlayerCampDataRequest);
            }
            else
            {
                i_errorCallback();
            }
		}
			
        // Returns the number of invites sent today
        public int GetSocialInvitesSent()
		{
			return _numberOfInvitesSent;
        }

        // Increments counter
        public void SocialInviteSent()
		{
			// Only the first invite in each window counts. Invites sent while the cooldown is
			// active do not change the counter or the reset time.
			if( !IsSocialInviteInCooldown() ) 
			{
				//set cool down in systems due today
				DateTime now = DateTime.UtcNow;
				now = now.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
				// The window is 23 hours, not a full day, so a player who invites at about the
				// same time each day is not pushed later each day.
				_timestampOfInviteReset = now.AddHours(23);

				//increment invite count
				_numberOfInvitesSent++;
			}
        }

		// Resets the counter and returns true if enough invites have been sent
		public bool TryClaimSocialDragon()
		{
			// Four counted invites are needed. Claiming sets the counter to zero, so any invites
			// above four are not carried over.
			if(_numberOfInvitesSent >= 4)
			{
				_numberOfInvitesSent = 0;
				return true;
			}
			return false;
		}

        // Returns true if the current daily invites have been exhausted
        public bool IsSocialInviteInCooldown()
		{
			DateTime now = DateTime.UtcNow;
			now = now.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);

			//player can claim again if the server time offset to last time when he claimed exceeds 23 hours... 
			//it does not start from last time the game was opened locally

			return _timestampOfInviteReset > now;
		}

        // Returns formatted string 
		public string GetFormattedInviteCooldown()
		{
			DateTime now = DateTime.UtcNow;
			now = now.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
			// A reset time already in the past yields a negative span passed to the formatter.
			return string.Format(I2.Loc.ScriptLocalization.Script.Friend_Social_Dragon_Come_Back, GGEventDefinition.FormatTimeSpan(_timestampOfInviteReset - now));
		}

        // True if current user has already been sent a gift on this instance of the game
        public bool HasUserBeenSentGift(GGUserModel i_user)
		{
			bool res = false;

            if (i_user != null && !string.IsNullOrEmpty(i_user.PlayerID))
            {
                if (sentGiftRequestListLocalCopy != null && sentGiftRequestListLocalCopy.Count > 0)
                {
                    foreach (GGGiftRequestModel giftRequest in sentGiftRequestListLocalCopy)
                    {
                        if (giftRequest != null && giftRequest.From != null && !string.IsNullOrEmpty(giftRequest.From.PlayerID))
                        {
                            if (giftRequest.From.PlayerID == i_user.PlayerID)
                            {
                                res = true;
                                break;
                            }
                        }
                    }
                }
            }

			return res;
		}

        // True if current user has already been sent a gift, and is inside cooldown window
        public bool HasUserBeenSentGiftAndInCooldown(GGUserModel i_user)
		{
            bool hasBeenSentGift = HasUserBeenSentGift(i_user);
            // Both conditions must hold. Being in only the local sent list or only the persisted
            // id list does not block a gift.
            bool idPresentInCooldownWindow = giftSentDuringCooldownUserIDLocalPersistedList != null && giftSentDuringCooldownUserIDLocalPersistedList.Contains(i_user.PlayerID);
            return hasBeenSentGift && idPresentInCooldownWindow;
		}

        // True if current user has already been sent an invite on this instance of the game
        public bool HasInviteBeenSent(GGUserModel user)
		{
			return false;
		}


        public void BlockPlayer(GGUserModel i_userModel, Action i_successCallback, Action i_errorCallback)
        {
            // A null user reports an error at once without contacting the backend. The local
            // blocked list is not updated here.
            if (i_userModel != null)
            {
                BlockPlayerRequest blockPlayerRequest = new BlockPlayerRequest(i_userModel.PlayerID,
                    (BlockPlayerResponse response) =>
                    {
                        i_successCallback();
                    },
                    (GameBackendServiceException i_error) =>
                    {
                        i_errorCallback();
                    });

                // Sending the request to GBS... The response comes async
                GameBackend.MDSocialModule.BlockPlayer(blockPlayerRequest);                
            }
            else
            {
                i_errorCallback();
            }
        }

        public void UnblockPlayer(GGUserModel i_userModel, Action i_successCallback, Action i_errorCallback)
        {
            if (i_userModel != null)
            {
                UnblockPlayerRequest unblockPlayerRequest = new UnblockPlayerRequest(i_userModel.PlayerID,
                    (UnblockPlayerResponse response) =>
                    {
                        i_successCallback();
                    },
                    (GameBackendServiceException i_error) =>
                    {
                        i_errorCallback();
                    });

                // Sending the request to GBS... The response comes async
                GameBackend.MDSocialModule.UnblockPlayer(unblockPlayerRequest);
            }
            else
            {
                i_errorCallback();
            }
        }

		public void GetFindFriendsList(int i_count, Action<List<GGUserModel>> i_successCallback, Action i_errorCallback)
		{
            // Has the backend already placed us in a cooldown?
            // If yes, get the stored cached friends
            if (IsFindFriendsResetInCooldown())
            {
                // An empty cache during cooldown reports success with null, not an error, so
                // callers must handle a null list.
                if (_cachedFindFriendsIdsList != null && _cachedFindFriendsIdsList.Count > 0)
                {
                    // Get the cached find friends list from the backend via the player ids list cached locally
                    GetPlayerProfileByIDListGBSRequest getPlayerProfileByIDListGBSRequest = new GetPlayerProfileByIDListGBSRequest(_cachedFindFriendsIdsList,
                        (GetPlayerProfileByIDListGBSResponse i_response) => 
                        {
                            List<GGUserModel> userModelList = ConvertPlayerProfileROListToUserModelList(i_response.PlayerProfiles);

                            // Send result to find friends screen
                            i_successCallback(userModelList);

                        },
                        (GameBackendServiceException i_error) => 
                        {
                            i_errorCallback();
                        });

                    // Sending the request to GBS... The response comes async
                    GameBackend.MDSocialModule.GetPlayerProfileByIDList(getPlayerProfileByIDListGBSRequest);
                }
                else
                {
                    // This would be an error case ... cache is supposed to be populated, but is null/empty.
                    i_successCallback(null);
                }
            }
            else
            {
                // Get random player profiles for friend suggestions from the backend
                GetRandomFriendSuggestionsRequest getRandomFriendSuggestionsRequest = new GetRandomFriendSuggestionsRequest(i_count,
                    (GetRandomFriendSuggestionsResponse i_response) => 
                    {
                        // Convert to generic user models 
                        List<GGUserModel> userModelList = ConvertPlayerProfileROListToUserModelList(i_response.RandomFriendSuggestions);

                        // Send result to Find Friends Screen
                        i_successCallback(userModelList);

                        // Cache the results so that the remote query is not constantly sent before cooldown period is reached...
                        CacheFindFriendsList(userModelList);

                        // Just queried the backend and got friend suggestions, so placing the local cooldown info
                        ResetFindFriendsCooldown();

                    },
                    (GameBackendServiceException i_error) => 
                    {
                        i_errorCallback();
                    });

                // Sending the request to GBS... The response comes async
                GameBackend.MDSocialModule.GetRandomFriendSuggestions(getRandomFriendSuggestionsRequest);
            }
		}

		private void CacheFindFriendsList(List<GGUserModel> users)
		{
			// Only ids are cached. Profiles are fetched again when the cache is used, so the names
			// and stats shown stay current.
			List<string> ids = new List<string>();
			foreach(GGUserModel user in users)
			{
				ids.Add( user.PlayerID );
			}

			_cachedFindFriendsIdsList = ids;
		}


        public void SetUserShowHideStatus(GGUserModel user, bool isHidden)
        {
        }

        public bool IsUserHidden(GGUserModel user)
        {
            return false;
        }

        #endregion


        #region DATA TYPE CONVERTERS

        /// <summary>
        /// Returns null for a null profile. Each model starts with an empty list of gift
        /// recipients, so recipient state is never taken from the backend.
        /// </summary>
        private static GGUserModel ConvertPlayerProfileROToUserModel(PlayerProfileRO i_playerProfileRO, bool i_isOwnProfile = false)
        {
            GGUserModel userModel = null;
            if (i_playerProfileRO != null)
            {
                userModel = new GGUserModel(i_playerProfileRO.GGClientID,
                                            i_playerProfileRO.PlayerTag,
                                            i_playerProfileRO.PlayerName,
                                            i_playerProfileRO.CampName,
                                            i_playerProfileRO.ProfilePictureURL,
                                            i_playerProfileRO.MetaProfile.DragonPower,
                                            i_playerProfileRO.MetaProfile.DragonsDiscovered,
                                            i_playerProfileRO.MetaProfile.Score,
                                            i_playerProfileRO.MetaProfile.StarCount, 
                                           new List<GGUserModel>(),
                                            i_playerProfileRO.MetaProfile.BestLevelId,
                                            i_playerProfileRO.ProfileType,
                                            i_isOwnProfile);
            }
            return userModel;
        }

        private static List<GGUserModel> ConvertPlayerProfileROListToUserModelList(List<PlayerProfileRO> i_playerProfileROList)
        {
            List<GGUserModel> userModelList = new List<GGUserModel>();
            if (i_playerProfileROList != null && i_playerProfileROList.Count > 0)
            {
                foreach (PlayerProfileRO playerProfileRO in i_playerProfileROList)
                {
                    GGUserModel userModel = ConvertPlayerProfileROToUserModel(playerProfileRO);
                    userModelList.Add(userModel);
                }
            }

            return userModelList;
        }

        private static List<GGUserModel> ConvertFriendPlayerProfileListROToUserModelList(List<FriendPlayerProfileRO> i_playerProfileROList)
        {
            List<GGUserModel> userModelList = new List<GGUserModel>();
            if (i_playerProfileROList != null && i_playerProfileROList.Count > 0)
            {
                foreach (FriendPlayerProfileRO friendPlayerProfileRO in i_playerProfileROList)
                {
                    // Entries without profile data are skipped, so the result can be shorter than
                    // the input, or empty but not null.
                    if (friendPlayerProfileRO.ProfileData != null)
                    {
                        GGUserModel userModel = ConvertPlayerProfileROToUserModel(friendPlayerProfileRO.ProfileData);
                        userModel.FriendSource = friendPlayerProfileRO.Source;
                        userModel.Status = friendPlayerProfileRO.Status;
                        userModelList.Add(userModel);
                    }
                }
            }

            return userModelList;
        }

        /// <summary>
        /// The sender and recipient come from the caller, and only the key, source and status come
        /// from the backend reply.
        /// </summary>
        private static GGFriendRequestModel ConvertFriendRequestROToGGFriendRequestModel(SendFriendRequestRO i_sendFriendRequestRO, GGUserModel i_from, GGUserModel i_to) 
        {
            GGFriendRequestModel ggFriendRequestModel = null;
            if (i_sendFriendRequestRO != null)
            {
                ggFriendRequestModel = new GGFriendRequestModel(i_from, 
                                                                i_to, 
                                                                i_sendFriendRequestRO.RequestKey,
                                                                i_sendFriendRequestRO.Source,
                                                                i_sendFriendRequestRO.Status);
            }
            return ggFriendRequestModel;
        }

        private static GGGiftRequestModel ConvertGiftRequestROToGGGiftRequestModel(GiftRequestRO i_giftRequestRO, GGUserModel i_ownUser)
        {
            GGGiftRequestModel ggGiftRequestModel = null;
            if (i_giftRequestRO != null)
            {
                // The other player is always placed first and the own user second, for both sent
                // and received gifts.
                ggGiftRequestModel = new GGGiftRequestModel(ConvertPlayerProfileROToUserModel(i_giftRequestRO.ParticipantPlayerProfile), 
                                                            i_ownUser, 
                                                            i_giftRequestRO.RequestKey,
                                                            i_giftRequestRO.GiftID);
            }
            return ggGiftRequestModel;
        }

        private static List<GGGiftRequestModel> ConvertGiftRequestROListToGGGiftRequestModelList(List<GiftRequestRO> i_giftRequestROList, GGUserModel i_ownUser)
        {
            List<GGGiftRequestModel> giftRequestModelList = null;
            if (i_giftRequestROList != null && i_giftRequestROList.Count > 0)
            { 
                giftRequestModelList = new List<GGGiftRequestModel>();

                foreach (GiftRequestRO giftRequestRO in i_giftRequestROList)
                {
                    // Null entries in the input become null entries in the output, so the list
                    // lengths match.
                    giftRequestModelList.Add(ConvertGiftRequestROToGGGiftRequestModel(giftRequestRO, i_ownUser));
                }
            }

            return giftRequestModelList;
        }

        private static GGFriendRequestModel ConvertActiveFriendRequestROToGGFriendRequestModel(ActiveFriendRequestRO i_activeFriendRequestRO, GGUserModel i_ownUser) 
        {
            GGFriendRequestModel friendRequestModel = null;
            if (i_activeFriendRequestRO != null)
            {
                // The requester is placed first and the own user second, so every request in the
                // list points at the current player.
                friendRequestModel = new GGFriendRequestModel(ConvertPlayerProfileROToUserModel(i_activeFriendRequestRO.RequesterPlayerProfile),
                                                              i_ownUser, 
                                                              i_activeFriendRequestRO.RequestKey, 
                                                              i_activeFriendRequestRO.FriendSource, 
                                                              i_activeFriendRequestRO.RequestStatus);
            }
            return friendRequestModel;
        }

        private static List<GGFriendRequestModel> ConvertActiveFriendRequestROListToGGFriendRequestModelList(List<ActiveFriendRequestRO> i_activeFriendRequestROList, GGUserModel i_ownUser)
        {
            List<GGFriendRequestModel> friendRequestModelList = null;
            if (i_activeFriendRequestROList != null && i_activeFriendRequestROList.Count > 0)
            {
                friendRequestModelList = new List<GGFriendRequestModel>();

                foreach (ActiveFriendRequestRO activeFriendRequestRO in i_activeFriendRequestROList)
                {
                    // As with gifts, null entries in the input stay as null entries in the output.
                    friendRequestModelList.Add(ConvertActiveFriendRequestROToGGFriendRequestModel(activeFriendRequestRO, i_ownUser));
                }
            }

            return friendRequestModelList;
        }
        #endregion
    }
}
