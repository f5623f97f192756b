using System.Collections.Generic;
using BrataRen.MergeDragons;

/// <summary>
/// Profile data for social lists; fields are public and set as passed, with no checks.
/// </summary>
public class GGUserModel
{

	public string PlayerID;			// Player ID
	public string PlayerTag;		// Game specific Player ID. In mergedragons it's unique alphanumeric string
	public string PlayerName;		// Real name of player int he EnumSocialService
	public string CampName;			// Name of Camp
	public string ProfilePicUrl;	// Profile picture url
	public int DragonPower;			// Sum of levels in your collection
	public int DragonsDiscovered;	// Count of dragons you unlocked
	public int Score;				// Your score
	public int StarCount;			// Amount of collected start (you can have this info for the past 24 hour)
	public string BestLevelId;		// The max level id we've ever reached

	//Only used from GGGiftRequests
	public List<GGUserModel> GiftRecipients;

	//Only for sorting purpose
	public bool IsOwnProfile;		// is it the current user's profile
	public string FriendSource;		// Defines what social service is used for finding a friend
	public int Status;				// Status of friendship (not a friend, request sended...)
	public int ProfileType;		// Player list type (Friend, other player)

	/// <summary>
	/// FriendSource and Status are never set here and keep their defaults of null and 0 until
	/// assigned.
	/// </summary>
	public GGUserModel(string i_playerID,string i_playerTag,string i_playerName,string i_campName,string i_profilePicUrl,int i_dragonPower,int i_dragonsDiscovered,int i_score,int i_starCount,List<GGUserModel> i_giftRecipients, string i_bestLevelId, int i_profileType = 0, bool i_isOwnProfile = false)
	{
		this.PlayerID = i_playerID;
		this.PlayerTag = i_playerTag;
		this.PlayerName = i_playerName;
		this.CampName = i_campName;
		this.ProfilePicUrl = i_profilePicUrl;
		this.DragonPower = i_dragonPower;
		this.DragonsDiscovered = i_dragonsDiscovered;
		this.Score = i_score;
		this.StarCount = i_starCount;
		this.BestLevelId = i_bestLevelId;

		this.GiftRecipients = i_giftRecipients;

		this.ProfileType = i_profileType;
		this.IsOwnProfile = i_isOwnProfile;
	}
}
