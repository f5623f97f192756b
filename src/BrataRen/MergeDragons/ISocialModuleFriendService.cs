/*
 * Declares the social features the game's screens use, without saying how they are carried out.
 * Queries that return a value (flags, counts, formatted cooldown texts, the player's own user
 * model) answer at once. Every method that takes a success and an error callback reports its
 * result only through one of them, so a caller must handle both paths.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Social friends features as the game's screens reach them through GGServices.GetFriendService().
	/// GGSocialFriendsService implements it over the game backend's social module.
	/// </summary>
	public interface ISocialModuleFriendService
	{
		bool IsSocialModuleEnabled();

		GGUserModel GetMyUserModel();

		bool HasCampProfileBeenSet();

		void SetUserStats(int i_dragonPower, int i_starCount, int i_score, int i_dragonsDiscovered, string i_bestLevelId, Action i_successCallback, Action i_errorCallback);

		void SetProfileInfo(string i_campName, string i_profilePicUrl, Action i_successCallback, Action i_errorCallback);

		/// <summary>
		/// The success callback receives three separate user lists in one call; the order of the
		/// parameters is the only thing that tells them apart.
		/// </summary>
		void GetFriendLists(Action<List<GGUserModel>, List<GGUserModel>, List<GGUserModel>> i_successCallback, Action i_errorCallback);

		/// <summary>
		/// Both flags default to true, so a caller that passes neither asks for both gift lists,
		/// and a false flag leaves that list out of the request.
		/// </summary>
		void GetGiftRequestLists(Action<List<GGGiftRequestModel>, List<GGGiftRequestModel>> i_successCallback, Action i_errorCallback, bool i_fetchReceivedGiftsListFlag = true, bool i_fetchSentGiftsListFlag = true);

		void GetFriendsRequestsList(Action<List<GGFriendRequestModel>> i_successCallback, Action i_errorCallback);

		/// <summary>
		/// This and the cooldown text methods return synchronously, so screens can call them while
		/// drawing without waiting for the backend.
		/// </summary>
		int GetNumberOfGiftsLeftToSend();

		string GetFormattedGiftCooldown();

		void InviteFriend(GGUserModel i_toUser, string i_friendSource, Action<GGFriendRequestModel> i_successCallback, Action i_errorCallback);

		string GetFormattedFindFriendsCooldown();

		void GetUserByTag(string i_tag, Action<GGUserModel> i_successCallback, Action i_errorCallback);

		int GetSocialInvitesSent();

		void SocialInviteSent();

		bool TryClaimSocialDragon();

		bool IsSocialInviteInCooldown();

		string GetFormattedInviteCooldown();

		bool HasInviteBeenSent(GGUserModel user);

		void GetFindFriendsList(int i_count, Action<List<GGUserModel>> i_successCallback, Action i_errorCallback);

		void SendGiftToUser(GGUserModel i_user, GGGiftModel i_gift, Action i_successCallback, Action i_errorCallback);

		/// <summary>
		/// The single and bulk replies take the same integer response type, so both must use the
		/// same set of response codes.
		/// </summary>
		void RespondGiftRequest(GGGiftModel i_gift, int i_responseType, Action<string, int> i_successCallback, Action i_errorCallback);

		void RespondGiftRequestBulk(int i_responseType, Action<List<string>, int> i_successCallback, Action i_errorCallback);

		void RespondFriendRequest(GGFriendRequestModel i_friendRequest, int i_responseType, Action<string> i_successCallback, Action i_errorCallback);

		void BlockPlayer(GGUserModel i_userModel, Action i_successCallback, Action i_errorCallback);

		void VisitCamp(GGUserModel i_user, Action i_successCallback, Action i_errorCallback);
	}
}
