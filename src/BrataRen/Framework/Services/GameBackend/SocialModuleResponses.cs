// Answers of the social module calls, one per request in SocialModuleRequests.cs.
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend
{
	public class EnableSocialModuleForPlayerResponse
	{
		public PlayerProfileRO PlayerProfile;
	}

	public class UpdatePlayerMetaProfileResponse
	{
		public PlayerProfileRO PlayerProfile;
	}

	public class UpdatePlayerProfileCampDataResponse
	{
		public PlayerProfileRO PlayerProfile;
	}

	public class GetFriendListsResponse
	{
		public List<FriendPlayerProfileRO> ActiveFriendsList;
		public List<FriendPlayerProfileRO> HiddenFriendsList;
		public List<FriendPlayerProfileRO> BlockedPlayersList;
	}

	public class GetGiftListsResponse
	{
		public List<GiftRequestRO> ReceivedGiftsList;
		public List<GiftRequestRO> SentGiftsList;
	}

	public class GetFriendRequestsResponse
	{
		public List<ActiveFriendRequestRO> ActiveFriendRequestsList;
		public List<string> ActiveSentFriendRequestsIDList;
	}

	public class SendGiftResponse
	{
	}

	public class RespondGiftRequestResponse
	{
		public string GiftKey;
		public int ResponseType;
	}

	public class RespondGiftRequestBulkResponse
	{
		public List<string> GiftKeys;
		public int ResponseType;
	}

	public class SendFriendRequestResponse
	{
		public SendFriendRequestRO SendFriendRequest;
	}

	public class RespondFriendRequestResponse
	{
		public string RequestKey;
	}

	public class GetPlayerProfileByTagGBSResponse
	{
		public PlayerProfileRO PlayerProfile;
	}

	public class GetPlayerCampDataResponse
	{
		public string PlayerHomeSaveData;
		public string PlayerMonstersSaveData;
	}

	public class GetPlayerProfileByIDListGBSResponse
	{
		public List<PlayerProfileRO> PlayerProfiles;
	}

	public class GetRandomFriendSuggestionsResponse
	{
		public List<PlayerProfileRO> RandomFriendSuggestions;
	}

	public class BlockPlayerResponse
	{
	}

	public class UnblockPlayerResponse
	{
	}
}
