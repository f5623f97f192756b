using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend
{
	/// <summary>A player's profile: GGClientID is the player id, ProfileType 0 another player, 1 a friend.</summary>
	public class PlayerProfileRO
	{
		public string GGClientID;
		public string PlayerTag;
		public string PlayerName;
		public string CampName;
		public string ProfilePictureURL;
		public PlayerMetaProfileRO MetaProfile;
		public int ProfileType;
	}

	/// <summary>A player's game stats shown to other players.</summary>
	public class PlayerMetaProfileRO
	{
		public int StarCount;
		public int DragonPower;
		public int Score;
		public int DragonsDiscovered;
		public string BestLevelId;

		public PlayerMetaProfileRO()
		{
		}

		public PlayerMetaProfileRO(int i_starCount, int i_dragonPower, int i_score, int i_dragonsDiscovered, string i_bestLevelId)
		{
			StarCount = i_starCount;
			DragonPower = i_dragonPower;
			Score = i_score;
			DragonsDiscovered = i_dragonsDiscovered;
			BestLevelId = i_bestLevelId;
		}
	}

	/// <summary>A friend list entry: Source the friendship came from, Status 1 active, 3 blocked.</summary>
	public class FriendPlayerProfileRO
	{
		public PlayerProfileRO ProfileData;
		public string Source;
		public int Status;
	}

	/// <summary>A friend request received and not answered yet; RequestStatus 0 pending, 1 accepted, 2 declined.</summary>
	public class ActiveFriendRequestRO
	{
		public PlayerProfileRO RequesterPlayerProfile;
		public string RequestKey;
		public string FriendSource;
		public int RequestStatus;
	}

	/// <summary>A friend request just sent. Status as ActiveFriendRequestRO.RequestStatus.</summary>
	public class SendFriendRequestRO
	{
		public string RequestKey;
		public string Source;
		public int Status;
	}

	/// <summary>A gift sent or received; ParticipantPlayerProfile is the other player.</summary>
	public class GiftRequestRO
	{
		public PlayerProfileRO ParticipantPlayerProfile;
		public string RequestKey;
		public string GiftID;
	}
}
