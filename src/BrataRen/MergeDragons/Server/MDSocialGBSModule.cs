/*
 * Sends each social request to the game backend as an operation named by a plain string. Every
 * public method passes its request to Send together with the name of its own method. Send hands
 * the request's own OnSuccess and OnError to GameBackend.Call. Because of this, the callbacks must
 * be set on the request object before the method is called, since this class keeps no state and no
 * callbacks of its own.
 */
using BrataRen.Framework.Services.GameBackend;

namespace BrataRen.MergeDragons.Server
{
	/// <summary>The social module (GameBackend.MDSocialModule): sends each request, answers its success or error callback.</summary>
	public class MDSocialGBSModule
	{
		public void EnableSocialModuleForPlayer(EnableSocialModuleForPlayerRequest i_request)
		{
			Send("EnableSocialModuleForPlayer", i_request);
		}

		public void UpdatePlayerMetaProfile(UpdatePlayerMetaProfileRequest i_request)
		{
			Send("UpdatePlayerMetaProfile", i_request);
		}

		public void UpdatePlayerProfileCampData(UpdatePlayerProfileCampDataRequest i_request)
		{
			Send("UpdatePlayerProfileCampData", i_request);
		}

		public void GetFriendLists(GetFriendListsRequest i_request)
		{
			Send("GetFriendLists", i_request);
		}

		public void GetGiftLists(GetGiftListsRequest i_request)
		{
			Send("GetGiftLists", i_request);
		}

		public void GetFriendRequests(GetFriendRequestsRequest i_request)
		{
			Send("GetFriendRequests", i_request);
		}

		public void SendGift(SendGiftRequest i_request)
		{
			Send("SendGift", i_request);
		}

		public void RespondGiftRequest(RespondGiftRequestRequest i_request)
		{
			Send("RespondGiftRequest", i_request);
		}

		public void RespondGiftRequestBulk(RespondGiftRequestBulkRequest i_request)
		{
			Send("RespondGiftRequestBulk", i_request);
		}

		public void SendFriendRequest(SendFriendRequestRequest i_request)
		{
			Send("SendFriendRequest", i_request);
		}

		public void RespondFriendRequest(RespondFriendRequestRequest i_request)
		{
			Send("RespondFriendRequest", i_request);
		}

		/// <summary>
		/// Unlike most requests here, this request's type name carries a GBSRequest suffix; the
		/// operation string still omits it.
		/// </summary>
		public void GetPlayerProfileByTag(GetPlayerProfileByTagGBSRequest i_request)
		{
			Send("GetPlayerProfileByTag", i_request);
		}

		public void GetPlayerCampData(GetPlayerCampDataRequest i_request)
		{
			Send("GetPlayerCampData", i_request);
		}

		public void GetPlayerProfileByIDList(GetPlayerProfileByIDListGBSRequest i_request)
		{
			Send("GetPlayerProfileByIDList", i_request);
		}

		public void GetRandomFriendSuggestions(GetRandomFriendSuggestionsRequest i_request)
		{
			Send("GetRandomFriendSuggestions", i_request);
		}

		public void BlockPlayer(BlockPlayerRequest i_request)
		{
			Send("BlockPlayer", i_request);
		}

		public void UnblockPlayer(UnblockPlayerRequest i_request)
		{
			Send("UnblockPlayer", i_request);
		}

		/// <summary>
		/// TResponse is inferred from the request's GBSRequest type, so each request class fixes
		/// the response type its callbacks receive. The operation string is passed exactly as
		/// given, so renaming a public method here does not change what it sends.
		/// </summary>
		private static void Send<TResponse>(string i_operation, GBSRequest<TResponse> i_request)
		{
			GameBackend.Call(i_operation, i_request, i_request.OnSuccess, i_request.OnError);
		}
	}
}

// Only a using line of Game.cs names this namespace.
namespace BrataRen.MergeDragons.RpcResponseWrappers
{
}
