using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Social profile snapshot; IsOwnProfile is readonly, so it can only be set at construction.
	/// </summary>
	public class GGSocialPlayer
	{

		public string PlayerID;			// Player ID
		public string PlayerTag;		// Game specific Player ID. In mergedragons it's unique alphanumeric string
		public string PlayerName;		// Real name of player int he EnumSocialService
		public string CampName;			// Name of Camp
		public string ProfilePictureURL;// Profile picture url
		public int DragonPower;			// Sum of levels in your collection
		public int DragonsDiscovered;	// Count of dragons you unlocked
		public int Score;				// Your score
		public int StarCount;			// Amount of collected start (you can have this info for the past 24 hour)

		public string BestLevelID;		// The max level id we've ever reached

		public readonly bool IsOwnProfile;	// is it the current user's profile


		/// <summary>
		/// The private constructor leaves IsOwnProfile false and can only be used inside this
		/// class.
		/// </summary>
		private GGSocialPlayer()
		{
		}

		public GGSocialPlayer( string i_playerID , string i_playerTag , string i_playerName , string i_campName , string i_profilePictureURL , int i_dragonPower , int i_dragonsDiscovered , int i_score , int i_starCount , string i_bestLevelID , bool i_isOwnProfile = false )
		{
			this.PlayerID = i_playerID;
			this.PlayerTag = i_playerTag;
			this.PlayerName = i_playerName;
			this.CampName = i_campName;
			this.ProfilePictureURL = i_profilePictureURL;
			this.DragonPower = i_dragonPower;
			this.DragonsDiscovered = i_dragonsDiscovered;
			this.Score = i_score;
			this.StarCount = i_starCount;
			this.BestLevelID = i_bestLevelID;

			this.IsOwnProfile = i_isOwnProfile;
		}
	}


	public class GGSocialPlayerList
	{
		public List<GGSocialPlayer> PlayerList;
		
		/// <summary>
		/// Keeps the given list reference as is, so later changes to that list show here and a null
		/// list stays null.
		/// </summary>
		public GGSocialPlayerList( List<GGSocialPlayer> i_playerList )
		{
			this.PlayerList = i_playerList;
		}
	}
}
