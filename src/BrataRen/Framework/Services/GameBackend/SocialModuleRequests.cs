using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>Switches the social module on for the signed-in player.</summary>
	public class EnableSocialModuleForPlayerRequest : GBSRequest<EnableSocialModuleForPlayerResponse>
	{
		public EnableSocialModuleForPlayerRequest(Action<EnableSocialModuleForPlayerResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
		}
	}

	/// <summary>Replaces the signed-in player's game stats.</summary>
	public class UpdatePlayerMetaProfileRequest : GBSRequest<UpdatePlayerMetaProfileResponse>
	{
		public PlayerMetaProfileRO MetaProfile;

		public UpdatePlayerMetaProfileRequest(PlayerMetaProfileRO i_metaProfile, Action<UpdatePlayerMetaProfileResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			MetaProfile = i_metaProfile;
		}
	}

	/// <summary>Sets the signed-in player's camp name and picture.</summary>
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

	/// <summary>Asks for the friend lists; a list not asked for comes back null.</summary>
	public class GetFriendListsRequest : GBSRequest<GetFriendListsResponse>
	{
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

	/// <summary>Asks for the gifts received and not answered yet, and the gifts sent.</summary>
	public class GetGiftListsRequest : GBSRequest<GetGiftListsResponse>
	{
		public bool FetchReceivedGifts;
		public bool FetchSentGifts;

		public GetGiftListsRequest(bool i_fetchReceivedGifts, bool i_fetchSentGifts, Action<GetGiftListsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			FetchReceivedGifts = i_fetchReceivedGifts;
			FetchSentGifts = i_fetchSentGifts;
		}
	}

	/// <summary>Asks for the friend requests received and not answered yet, and the players asked by the signed-in one.</summary>
	public class GetFriendRequestsRequest : GBSRequest<GetFriendRequestsResponse>
	{
		public GetFriendRequestsRequest(Action<GetFriendRequestsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
		}
	}

	/// <summary>Sends a gift to a player.</summary>
	public class SendGiftRequest : GBSRequest<SendGiftResponse>
	{
		public string RecipientPlayerID;
		public string GiftID;

		public SendGiftRequest(string i_recipientPlayerID, string i_giftID, Action<SendGiftResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			RecipientPlayerID = i_recipientPlayerID;
			GiftID = i_giftID;
		}
	}

	/// <summary>Answers one received gift (ResponseType 1 accepts, anything else declines).</summary>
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

	/// <summary>Answers every received gift at once (ResponseType 1 accepts, anything else declines).</summary>
	public class RespondGiftRequestBulkRequest : GBSRequest<RespondGiftRequestBulkResponse>
	{
		public int ResponseType;

		public RespondGiftRequestBulkRequest(int i_responseType, Action<RespondGiftRequestBulkResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			ResponseType = i_responseType;
		}
	}

	/// <summary>Asks a player to become a friend.</summary>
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

	/// <summary>Answers a received friend request (ResponseType 1 accepts, anything else declines).</summary>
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

	/// <summary>Looks a player up by tag.</summary>
	public class GetPlayerProfileByTagGBSRequest : GBSRequest<GetPlayerProfileByTagGBSResponse>
	{
		public string PlayerTag;

		public GetPlayerProfileByTagGBSRequest(string i_playerTag, Action<GetPlayerProfileByTagGBSResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerTag = i_playerTag;
		}
	}

	/// <summary>Asks for a player's camp save data.</summary>
	public class GetPlayerCampDataRequest : GBSRequest<GetPlayerCampDataResponse>
	{
		public string PlayerID;

		public GetPlayerCampDataRequest(string i_playerID, Action<GetPlayerCampDataResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerID = i_playerID;
		}
	}

	/// <summary>Asks for the profiles of the given players.</summary>
	public class GetPlayerProfileByIDListGBSRequest : GBSRequest<GetPlayerProfileByIDListGBSResponse>
	{
		public List<string> PlayerIDs;

		public GetPlayerProfileByIDListGBSRequest(List<string> i_playerIDs, Action<GetPlayerProfileByIDListGBSResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerIDs = i_playerIDs;
		}
	}

	/// <summary>Asks for up to Count random players who are not friends yet.</summary>
	public class GetRandomFriendSuggestionsRequest : GBSRequest<GetRandomFriendSuggestionsResponse>
	{
		public int Count;

		public GetRandomFriendSuggestionsRequest(int i_count, Action<GetRandomFriendSuggestionsResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			Count = i_count;
		}
	}

	/// <summary>Blocks a player.</summary>
	public class BlockPlayerRequest : GBSRequest<BlockPlayerResponse>
	{
		public string PlayerID;

		public BlockPlayerRequest(string i_playerID, Action<BlockPlayerResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerID = i_playerID;
		}
	}

	/// <summary>Lifts a block.</summary>
	public class UnblockPlayerRequest : GBSRequest<UnblockPlayerResponse>
	{
		public string PlayerID;

		public UnblockPlayerRequest(string i_playerID, Action<UnblockPlayerResponse> i_onSuccess, Action<GameBackendServiceException> i_onError) : base(i_onSuccess, i_onError)
		{
			PlayerID = i_playerID;
		}
	}
}
