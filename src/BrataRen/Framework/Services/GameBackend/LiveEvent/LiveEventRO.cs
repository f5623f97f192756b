using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
	/// <summary>A live event as the backend sends it: timestamps in Unix seconds, CustomData the event's own JSON.</summary>
	public class LiveEventRO
	{
		public string Name;
		public long StartDateTimestamp;
		public long EndDateTimestamp;
		public string ResourceIcon;
		public string CustomData;
		public LiveEventRewardRO RewardData;
		public LiveEventGachaRO GachaData;
		public Dictionary<int, string> CurrencyToPrefabNameDict;
	}

	/// <summary>The event's reward track.</summary>
	public class LiveEventRewardRO
	{
		public List<LiveEventRewardTierRO> Tiers;
	}

	/// <summary>One reward: earned once the event score reaches Tier (cumulative).</summary>
	public class LiveEventRewardTierRO
	{
		public int Tier;
		public string RewardObjectID;
	}

	/// <summary>The event's gacha, by tier name ("small", "medium", "large").</summary>
	public class LiveEventGachaRO
	{
		public Dictionary<string, LiveEventGachaTierRO> GachaTierMap;
	}

	/// <summary>One gacha tier: its cost, its prefab and what it can give.</summary>
	public class LiveEventGachaTierRO
	{
		public string PrefabName;
		public int Cost;
		public int MinResource;
		public int MaxResource;
		public int MinRewards;
		public int MaxRewards;
		public LiveEventGachaEntryRO[] Items;
	}

	/// <summary>One possible gacha reward and its weight.</summary>
	public class LiveEventGachaEntryRO
	{
		public string RewardId;
		public int Quantity;
		public int Weight;
	}

	/// <summary>One place on a competition leaderboard.</summary>
	public class LeaderboardEntryRO
	{
		public int Rank;
		public string PlayerId;
		public string PlayerName;
		public int Score;
	}
}
