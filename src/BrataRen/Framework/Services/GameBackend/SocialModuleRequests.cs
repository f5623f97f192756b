/*
 * Declares one request class per social call. Each derives from GBSRequest with its own response
 * type, so the success callback of a request is typed to exactly that response. Every constructor
 * hands the two callbacks to the base and copies the rest of its arguments unchanged into public
 * fields of the same names, without checking them, so a null string or list stays null. Json.NET
 * writes public fields under their own names, so renaming a field changes the key the backend
 * receives. A class with no fields serializes to an empty object.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend
{
	// Requests of the social module (MDSocialGBSModule): their fields go to the backend. ResponseType 1
	// accepts, anything else declines; a friend list or gift list not asked for comes back null.

	public class EnableSocialModuleForPlayerRequest : GBSRequest<EnableSocialModuleForPlayerResponse>
	{
		/// <summary>
		/// This request has no fields, so its JSON is an empty object; only its response type and
		/// callbacks set it apart.
		/// </summary>
		public EnableSocialModuleForPlayerRequest(Action<EnableSocialModuleForPlayerResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
		}
	}

	public class UpdatePlayerMetaProfileRequest : GBSRequest<UpdatePlayerMetaProfileResponse>
	{
		/// <summary>
		/// The stats are sent as a nested object, with StarCount, DragonPower, Score,
		/// DragonsDiscovered and BestLevelId under their own names.
		/// </summary>
		public PlayerMetaProfileRO MetaProfile;

		public UpdatePlayerMetaProfileRequest(PlayerMetaProfileRO i_metaProfile, Action<UpdatePlayerMetaProfileResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			MetaProfile = i_metaProfile;
		}
	}

	public class UpdatePlayerProfileCampDataRequest : GBSRequest<UpdatePlayerProfileCampDataResponse>
	{
		public string CampName;
		public string ProfilePictureURL;

		public UpdatePlayerProfileCampDataRequest(string i_campName, string i_profilePictureURL, Action<UpdatePlayerProfileCampDataResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			CampName = i_campName;
			ProfilePictureURL = i_profilePictureURL;
		}
	}

	public class GetFriendListsRequest : GBSRequest<GetFriendListsResponse>
	{
		/// <summary>
		/// Each flag selects one list. For example, new GetFriendListsRequest(true, false, false,
		/// ...) asks for the active friends only, so the hidden and blocked lists come back null.
		/// </summary>
		public bool FetchActiveFriends;
		public bool FetchHiddenFriends;
		public bool FetchBlockedPlayers;

		public GetFriendListsRequest(bool i_fetchActiveFriends, bool i_fetchHiddenFriends, bool i_fetchBlockedPlayers, Action<GetFriendListsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			FetchActiveFriends = i_fetchActiveFriends;
			FetchHiddenFriends = i_fetchHiddenFriends;
			FetchBlockedPlayers = i_fetchBlockedPlayers;
		}
	}

	public class GetGiftListsRequest : GBSRequest<GetGiftListsResponse>
	{
		/// <summary>
		/// Gifts follow the same scheme: (true, false) asks for the received gifts only and leaves
		/// the sent list null.
		/// </summary>
		public bool FetchReceivedGifts;
		public bool FetchSentGifts;

		public GetGiftListsRequest(bool i_fetchReceivedGifts, bool i_fetchSentGifts, Action<GetGiftListsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			FetchReceivedGifts = i_fetchReceivedGifts;
			FetchSentGifts = i_fetchSentGifts;
		}
	}

	public class GetFriendRequestsRequest : GBSRequest<GetFriendRequestsResponse>
	{
		/// <summary>
		/// This request carries no fields, so it serializes to an empty object.
		/// </summary>
		public GetFriendRequestsRequest(Action<GetFriendRequestsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
		}
	}

	public class SendGiftRequest : GBSRequest<SendGiftResponse>
	{
		/// <summary>
		/// Takes a player id, the value that profiles carry as GGClientID, not the player's tag.
		/// </summary>
		public string RecipientPlayerID;
		public string GiftID;

		public SendGiftRequest(string i_recipientPlayerID, string i_giftID, Action<SendGiftResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			RecipientPlayerID = i_recipientPlayerID;
			GiftID = i_giftID;
		}
	}

	public class RespondGiftRequestRequest : GBSRequest<RespondGiftRequestResponse>
	{
		public string GiftKey;
		public int ResponseType;

		public RespondGiftRequestRequest(string i_giftKey, int i_responseType, Action<RespondGiftRequestResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			GiftKey = i_giftKey;
			ResponseType = i_responseType;
		}
	}

	public class RespondGiftRequestBulkRequest : GBSRequest<RespondGiftRequestBulkResponse>
	{
		/// <summary>
		/// Unlike RespondGiftRequestRequest, this request carries no gift key, so its one
		/// ResponseType is not tied to any single gift.
		/// </summary>
		public int ResponseType;

		public RespondGiftRequestBulkRequest(int i_responseType, Action<RespondGiftRequestBulkResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			ResponseType = i_responseType;
		}
	}

	public class SendFriendRequestRequest : GBSRequest<SendFriendRequestResponse>
	{
		public string TargetPlayerID;
		public string FriendSource;

		public SendFriendRequestRequest(string i_targetPlayerID, string i_friendSource, Action<SendFriendRequestResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			TargetPlayerID = i_targetPlayerID;
			FriendSource = i_friendSource;
		}
	}

	public class RespondFriendRequestRequest : GBSRequest<RespondFriendRequestResponse>
	{
		public string RequestKey;
		public int ResponseType;

		public RespondFriendRequestRequest(string i_requestKey, int i_responseType, Action<RespondFriendRequestResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			RequestKey = i_requestKey;
			ResponseType = i_responseType;
		}
	}

	public class GetPlayerProfileByTagGBSRequest : GBSRequest<GetPlayerProfileByTagGBSResponse>
	{
		/// <summary>
		/// Looks a player up by tag rather than by id; PlayerProfileRO holds the tag in PlayerTag
		/// and the id in GGClientID.
		/// </summary>
		public string PlayerTag;

		public GetPlayerProfileByTagGBSRequest(string i_playerTag, Action<GetPlayerProfileByTagGBSResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerTag = i_playerTag;
		}
	}

	public class GetPlayerCampDataRequest : GBSRequest<GetPlayerCampDataResponse>
	{
		/// <summary>
		/// Takes a single player id; GetPlayerProfileByIDListGBSRequest is the one that takes
		/// several.
		/// </summary>
		public string PlayerID;

		public GetPlayerCampDataRequest(string i_playerID, Action<GetPlayerCampDataResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerID = i_playerID;
		}
	}

	public class GetPlayerProfileByIDListGBSRequest : GBSRequest<GetPlayerProfileByIDListGBSResponse>
	{
		/// <summary>
		/// The caller's list is stored, not copied. Changing it after construction but before the
		/// request is serialized changes what is sent. Json.NET writes it as a JSON array of
		/// strings.
		/// </summary>
		public List<string> PlayerIDs;

		public GetPlayerProfileByIDListGBSRequest(List<string> i_playerIDs, Action<GetPlayerProfileByIDListGBSResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerIDs = i_playerIDs;
		}
	}

	public class GetRandomFriendSuggestionsRequest : GBSRequest<GetRandomFriendSuggestionsResponse>
	{
		/// <summary>
		/// Count is stored as given; a zero or negative value is not rejected here.
		/// </summary>
		public int Count;

		public GetRandomFriendSuggestionsRequest(int i_count, Action<GetRandomFriendSuggestionsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			Count = i_count;
		}
	}

	/// <summary>
	/// BlockPlayerRequest and UnblockPlayerRequest have the same single PlayerID field, so only the
	/// class and its response type tell them apart.
	/// </summary>
	public class BlockPlayerRequest : GBSRequest<BlockPlayerResponse>
	{
		public string PlayerID;

		public BlockPlayerRequest(string i_playerID, Action<BlockPlayerResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerID = i_playerID;
		}
	}

	public class UnblockPlayerRequest : GBSRequest<UnblockPlayerResponse>
	{
		public string PlayerID;

		public UnblockPlayerRequest(string i_playerID, Action<UnblockPlayerResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerID = i_playerID;
		}
	}
}
