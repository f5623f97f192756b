using System;
using System.Collections.Generic;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// The player's social counters, saved with the player data. Reset times are DateTime ticks
	/// (0: no cooldown started).
	/// </summary>
	[Serializable]
	public class GGPlayer
	{
		public int giftsSent;
		public long giftResetTime;
		public int invitesSent;
		public long inviteResetTime;
		public long findFriendsResetTime;
		public List<string> cachedFindFriendsIds = new List<string>();
		public int socialDragonClaimed;
	}
}
