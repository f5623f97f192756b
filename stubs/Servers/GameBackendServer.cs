// Stand-in for the game backend (GBS): sign-in, the social module (profiles, friends, friend requests, gifts,
// blocks, camp data), the live event and its leaderboards, the timed bundle offer, the registered A/B test, app
// settings and server time. In memory, JSON in and out, filled through AddPlayer, MakeFriends, AddHours and the
// Set* calls. Errors answer {"Error", "Code"}.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Servers
{
	public static class GameBackendServer
	{
		// Friend request / gift status; a response type of 1 accepts, anything else declines.
		private const int k_pending = 0, k_accepted = 1, k_declined = 2;
		// Friend list entry status.
		private const int k_friendActive = 1, k_friendBlocked = 3;

		private class Player
		{
			public string Id, DeviceId, Tag, Name = "", CampName = "", PictureUrl = "", BestLevelId = "", HomeSaveData, MonstersSaveData;
			public int StarCount, DragonPower, Score, DragonsDiscovered;
			public bool SocialEnabled;
		}

		// A friend request or a gift (Item is the gift id or the friend source).
		private class Request
		{
			public string Key, From, To, Item;
			public int Status;
		}

		private static readonly Dictionary<string, Player> s_players = new Dictionary<string, Player>();
		private static readonly HashSet<string> s_friendships = new HashSet<string>();	// "a|b", a < b
		private static readonly HashSet<string> s_blocks = new HashSet<string>();		// "blocker|blocked"
		private static readonly List<Request> s_friendRequests = new List<Request>();
		private static readonly List<Request> s_gifts = new List<Request>();
		private static readonly Dictionary<string, string> s_appSettings = new Dictionary<string, string>();
		private static readonly Dictionary<string, Dictionary<string, int>> s_leaderboards = new Dictionary<string, Dictionary<string, int>>();	// key: player: best score
		private static string s_liveEvent, s_abTest;
		private static JObject s_bundleOffer;
		private static DateTimeOffset s_bundleOfferEnd;	// on the server's clock
		private static double s_clockHours;
		private static int s_nextId;
		private static Random s_random = new Random(0);

		// False simulates the backend being down: every call then answers error 503.
		public static bool Available = true;

		public static void Reset()
		{
			s_players.Clear();
			s_friendships.Clear();
			s_blocks.Clear();
			s_friendRequests.Clear();
			s_gifts.Clear();
			s_appSettings.Clear();
			s_leaderboards.Clear();
			s_liveEvent = s_abTest = null;
			s_bundleOffer = null;
			s_clockHours = 0;
			s_nextId = 0;
			s_random = new Random(0);
			Available = true;
		}

		// Adds a player from JSON (any of the fields read below; MetaProfile as a profile shows it); returns its id.
		public static string AddPlayer(string i_playerJson)
		{
			JObject json = JObject.Parse(i_playerJson);
			Player player = new Player
			{
				Id = (string)json["PlayerId"] ?? NewId("player"),
				Tag = ((string)json["PlayerTag"] ?? NewTag()).ToUpperInvariant(),
				Name = (string)json["PlayerName"] ?? "",
				CampName = (string)json["CampName"] ?? "",
				PictureUrl = (string)json["ProfilePictureURL"] ?? "",
				HomeSaveData = (string)json["HomeSaveData"],
				MonstersSaveData = (string)json["MonstersSaveData"],
				SocialEnabled = (bool?)json["SocialEnabled"] ?? true
			};
			SetMetaProfile(player, json["MetaProfile"] as JObject);
			s_players[player.Id] = player;
			return player.Id;
		}

		public static void MakeFriends(string i_playerA, string i_playerB)
		{
			s_friendships.Add(PairKey(i_playerA, i_playerB));
		}

		// The current live event (the game's LiveEventRO as JSON); null for none.
		public static void SetCurrentLiveEvent(string i_json)
		{
			s_liveEvent = i_json;
		}

		// Keeps the player's best score on the leaderboard.
		public static void SetLeaderboardScore(string i_leaderboardKey, string i_playerId, int i_score)
		{
			if (!s_leaderboards.ContainsKey(i_leaderboardKey))
			{
				s_leaderboards[i_leaderboardKey] = new Dictionary<string, int>();
			}
			Dictionary<string, int> board = s_leaderboards[i_leaderboardKey];
			board[i_playerId] = board.ContainsKey(i_playerId) ? Math.Max(board[i_playerId], i_score) : i_score;
		}

		// The running timed bundle offer (the game's BundleData as JSON, secondsRemaining from now on the server's clock); null for none.
		public static void SetCurrentBundleOffer(string i_json)
		{
			s_bundleOffer = i_json != null ? JObject.Parse(i_json) : null;
			s_bundleOfferEnd = Now().AddSeconds(s_bundleOffer != null ? (int)s_bundleOffer["secondsRemaining"] : 0);
		}

		// Moves the server's clock i_hours on.
		public static void AddHours(double i_hours)
		{
			s_clockHours += i_hours;
		}

		// {"TestName", "VariantName", "VariantData": {key: value}}; null for none.
		public static void SetRegisteredABTest(string i_json)
		{
			s_abTest = i_json;
		}

		// {"CurrentVersion", "ForceUpdate"}.
		public static void SetAppSettings(string i_appId, string i_json)
		{
			s_appSettings[i_appId] = i_json;
		}

		// Signs in the device's player, created on its first sign-in; {"PlayerId", "PlayerTag"}.
		public static string SignIn(string i_deviceId)
		{
			if (!Available)
			{
				return Error("Service unavailable", 503);
			}
			Player player = s_players.Values.FirstOrDefault(p => p.DeviceId == i_deviceId);
			if (player == null)
			{
				player = new Player { Id = NewId("player"), Tag = NewTag(), DeviceId = i_deviceId };
				s_players[player.Id] = player;
			}
			return Answer("PlayerId", player.Id, "PlayerTag", player.Tag);
		}

		// Answers one call of i_playerId; the social calls answer 401 for an unknown player.
		public static string Send(string i_operation, string i_playerId, string i_requestJson)
		{
			if (!Available)
			{
				return Error("Service unavailable", 503);
			}
			JObject request = JObject.Parse(string.IsNullOrEmpty(i_requestJson) ? "{}" : i_requestJson);
			switch (i_operation)
			{
				case "GetServerTime":
					return Answer("ServerTime", Now().ToUnixTimeMilliseconds());
				case "GetApplicationSettings":
					string settings;
					string appId = (string)request["AppId"] ?? "";
					return s_appSettings.TryGetValue(appId, out settings) ? settings : Error("No settings for application " + appId, 404);
				case "GetCurrentLiveEvent":
					return Answer("LiveEvent", s_liveEvent != null ? JToken.Parse(s_liveEvent) : null);
				case "GetCurrentBundleOffer":
					int secondsLeft = (int)Math.Round((s_bundleOfferEnd - Now()).TotalSeconds);
					if (s_bundleOffer != null)
					{
						s_bundleOffer["secondsRemaining"] = secondsLeft;
					}
					return Answer("BundleOffer", secondsLeft > 0 ? s_bundleOffer : null);
				case "GetRegisteredABTest":
					return Answer("Test", s_abTest != null ? JToken.Parse(s_abTest) : null);
			}

			Player me = Find(i_playerId);
			if (me == null)
			{
				return Error("Not signed in", 401);
			}
			Player other = Find((string)(request["PlayerID"] ?? request["TargetPlayerID"] ?? request["RecipientPlayerID"]));
			switch (i_operation)
			{
				case "EnableSocialModuleForPlayer":
					me.SocialEnabled = true;
					return Answer("PlayerProfile", Profile(me, me));
				case "UpdatePlayerMetaProfile":
					SetMetaProfile(me, request["MetaProfile"] as JObject);
					return Answer("PlayerProfile", Profile(me, me));
				case "UpdatePlayerProfileCampData":
					me.CampName = (string)request["CampName"] ?? "";
					me.PictureUrl = (string)request["ProfilePictureURL"] ?? "";
					return Answer("PlayerProfile", Profile(me, me));
				case "GetFriendLists":
					return GetFriendLists(me, request);
				case "GetGiftLists":
					return Answer("ReceivedGiftsList", Flag(request, "FetchReceivedGifts") ? GiftList(me, g => g.To == me.Id && g.Status == k_pending, g => g.From) : null,
						"SentGiftsList", Flag(request, "FetchSentGifts") ? GiftList(me, g => g.From == me.Id, g => g.To) : null);
				case "GetFriendRequests":
					return Answer("ActiveFriendRequestsList", new JArray(s_friendRequests.Where(r => r.To == me.Id && r.Status == k_pending).Select(r => new JObject
						{
							["RequesterPlayerProfile"] = Profile(Find(r.From), me),
							["RequestKey"] = r.Key,
							["FriendSource"] = r.Item,
							["RequestStatus"] = r.Status
						})),
						"ActiveSentFriendRequestsIDList", new JArray(s_friendRequests.Where(r => r.From == me.Id && r.Status == k_pending).Select(r => r.To).Distinct()));
				case "SendGift":
					if (other == null || IsBlocked(me.Id, other.Id))
					{
						return Error("Cannot send a gift to that player", other == null ? 404 : 403);
					}
					Request gift = new Request { Key = NewId("gift"), From = me.Id, To = other.Id, Item = (string)request["GiftID"] };
					s_gifts.Add(gift);
					return Answer("GiftKey", gift.Key);
				case "RespondGiftRequest":
				{
					Request pending = s_gifts.FirstOrDefault(g => g.Key == (string)request["GiftKey"] && g.To == me.Id && g.Status == k_pending);
					if (pending == null)
					{
						return Error("No pending gift " + request["GiftKey"], 404);
					}
					pending.Status = Response(request) == k_accepted ? k_accepted : k_declined;
					return Answer("GiftKey", pending.Key, "ResponseType", Response(request));
				}
				case "RespondGiftRequestBulk":
					List<Request> gifts = s_gifts.Where(g => g.To == me.Id && g.Status == k_pending).ToList();
					gifts.ForEach(g => g.Status = Response(request) == k_accepted ? k_accepted : k_declined);
					return Answer("GiftKeys", new JArray(gifts.Select(g => g.Key)), "ResponseType", Response(request));
				case "SendFriendRequest":
					return SendFriendRequest(me, other, (string)request["FriendSource"]);
				case "RespondFriendRequest":
					return RespondFriendRequest(me, (string)request["RequestKey"], Response(request));
				case "PostLeaderboardScore":
					SetLeaderboardScore((string)request["LeaderboardKey"], me.Id, (int?)request["Score"] ?? 0);
					return "{}";
				case "GetLeaderboard":
				{
					// Ranked by score, best first: {"Entries": [{"Rank", "PlayerId", "PlayerName", "Score"}]}.
					Dictionary<string, int> board;
					s_leaderboards.TryGetValue((string)request["LeaderboardKey"] ?? "", out board);
					return Answer("Entries", new JArray((board ?? new Dictionary<string, int>()).OrderByDescending(e => e.Value).Select((e, i) => new JObject
						{
							["Rank"] = i + 1,
							["PlayerId"] = e.Key,
							["PlayerName"] = Find(e.Key)?.Name ?? "",
							["Score"] = e.Value
						})));
				}
				case "GetPlayerProfileByTag":
					string tag = ((string)request["PlayerTag"] ?? "").ToUpperInvariant();
					Player tagged = s_players.Values.FirstOrDefault(p => p.Tag == tag && p.SocialEnabled);
					return tagged != null ? Answer("PlayerProfile", Profile(tagged, me)) : Error("No player with tag " + tag, 404);
				case "GetPlayerProfileByIDList":
					return Answer("PlayerProfiles", new JArray(((request["PlayerIDs"] as JArray) ?? new JArray())
						.Select(id => Find((string)id)).Where(p => p != null).Select(p => Profile(p, me))));
				case "GetRandomFriendSuggestions":
					return GetRandomFriendSuggestions(me, (int?)request["Count"] ?? 0);
				case "GetPlayerCampData":
					return other != null ? Answer("PlayerHomeSaveData", other.HomeSaveData, "PlayerMonstersSaveData", other.MonstersSaveData) : Error("Unknown player", 404);
				case "BlockPlayer":
					if (other == null)
					{
						return Error("Unknown player", 404);
					}
					// Blocking ends the friendship and drops the pending requests between the two.
					s_blocks.Add(me.Id + "|" + other.Id);
					s_friendships.Remove(PairKey(me.Id, other.Id));
					s_friendRequests.RemoveAll(r => r.Status == k_pending && IsBetween(r, me.Id, other.Id));
					return "{}";
				case "UnblockPlayer":
					return s_blocks.Remove(me.Id + "|" + (string)request["PlayerID"]) ? "{}" : Error("Player is not blocked", 400);
			}
			return Error("Unknown operation " + i_operation, 400);
		}

		private static string GetFriendLists(Player i_me, JObject i_request)
		{
			// Nothing hides a friend, so the hidden list is always empty.
			JArray active = new JArray(FriendsOf(i_me.Id).Select(f => new JObject
			{
				["ProfileData"] = Profile(f, i_me),
				["Source"] = s_friendRequests.Where(r => r.Status == k_accepted && IsBetween(r, i_me.Id, f.Id)).Select(r => r.Item).LastOrDefault(),
				["Status"] = k_friendActive
			}));
			JArray blocked = new JArray(s_blocks.Where(k => k.StartsWith(i_me.Id + "|", StringComparison.Ordinal))
				.Select(k => Find(k.Substring(i_me.Id.Length + 1))).Where(p => p != null)
				.Select(p => new JObject { ["ProfileData"] = Profile(p, i_me), ["Status"] = k_friendBlocked }));
			return Answer("ActiveFriendsList", Flag(i_request, "FetchActiveFriends") ? active : null,
				"HiddenFriendsList", Flag(i_request, "FetchHiddenFriends") ? new JArray() : null,
				"BlockedPlayersList", Flag(i_request, "FetchBlockedPlayers") ? blocked : null);
		}

		private static JArray GiftList(Player i_me, Func<Request, bool> i_filter, Func<Request, string> i_participant)
		{
			return new JArray(s_gifts.Where(i_filter).Select(g => new JObject
			{
				["ParticipantPlayerProfile"] = Profile(Find(i_participant(g)), i_me),
				["RequestKey"] = g.Key,
				["GiftID"] = g.Item
			}));
		}

		private static string SendFriendRequest(Player i_me, Player i_target, string i_source)
		{
			if (i_target == null || i_target == i_me || AreFriends(i_me.Id, i_target.Id) || IsBlocked(i_me.Id, i_target.Id))
			{
				return Error("Cannot send a friend request to that player", i_target == null ? 404 : 409);
			}
			Request request = s_friendRequests.FirstOrDefault(r => r.From == i_me.Id && r.To == i_target.Id && r.Status == k_pending);
			if (request == null)
			{
				request = new Request { Key = NewId("friendrequest"), From = i_me.Id, To = i_target.Id, Item = i_source };
				s_friendRequests.Add(request);
			}
			return Answer("SendFriendRequest", new JObject { ["RequestKey"] = request.Key, ["Source"] = request.Item, ["Status"] = request.Status });
		}

		private static string RespondFriendRequest(Player i_me, string i_key, int i_responseType)
		{
			Request request = s_friendRequests.FirstOrDefault(r => r.Key == i_key && r.To == i_me.Id && r.Status == k_pending);
			if (request == null)
			{
				return Error("No pending friend request " + i_key, 404);
			}
			request.Status = i_responseType == k_accepted ? k_accepted : k_declined;
			if (request.Status == k_accepted)
			{
				s_friendships.Add(PairKey(request.From, request.To));
				// A pending request the other way round is settled by the friendship too.
				s_friendRequests.Where(r => r.From == request.To && r.To == request.From && r.Status == k_pending).ToList().ForEach(r => r.Status = k_accepted);
			}
			return Answer("RequestKey", request.Key);
		}

		// Up to i_count random social players that are not the asker, a friend, blocked or in a pending request with them.
		private static string GetRandomFriendSuggestions(Player i_me, int i_count)
		{
			List<Player> candidates = s_players.Values.Where(p => p.SocialEnabled && p != i_me && !AreFriends(i_me.Id, p.Id) && !IsBlocked(i_me.Id, p.Id)
				&& !s_friendRequests.Any(r => r.Status == k_pending && IsBetween(r, i_me.Id, p.Id))).OrderBy(p => p.Id, StringComparer.Ordinal).ToList();
			JArray suggestions = new JArray();
			while (suggestions.Count < i_count && candidates.Count > 0)
			{
				int index = s_random.Next(candidates.Count);
				suggestions.Add(Profile(candidates[index], i_me));
				candidates.RemoveAt(index);
			}
			return Answer("RandomFriendSuggestions", suggestions);
		}

		private static JObject Profile(Player i_player, Player i_viewer)
		{
			if (i_player == null)
			{
				return null;
			}
			return new JObject
			{
				["GGClientID"] = i_player.Id,
				["PlayerTag"] = i_player.Tag,
				["PlayerName"] = i_player.Name,
				["CampName"] = i_player.CampName,
				["ProfilePictureURL"] = i_player.PictureUrl,
				["MetaProfile"] = new JObject
				{
					["StarCount"] = i_player.StarCount,
					["DragonPower"] = i_player.DragonPower,
					["Score"] = i_player.Score,
					["DragonsDiscovered"] = i_player.DragonsDiscovered,
					["BestLevelId"] = i_player.BestLevelId
				},
				["ProfileType"] = AreFriends(i_viewer.Id, i_player.Id) ? 1 : 0
			};
		}

		private static void SetMetaProfile(Player i_player, JObject i_meta)
		{
			if (i_meta != null)
			{
				i_player.StarCount = (int?)i_meta["StarCount"] ?? 0;
				i_player.DragonPower = (int?)i_meta["DragonPower"] ?? 0;
				i_player.Score = (int?)i_meta["Score"] ?? 0;
				i_player.DragonsDiscovered = (int?)i_meta["DragonsDiscovered"] ?? 0;
				i_player.BestLevelId = (string)i_meta["BestLevelId"] ?? "";
			}
		}

		private static IEnumerable<Player> FriendsOf(string i_id)
		{
			return s_friendships.Select(k => k.Split('|')).Where(p => p.Contains(i_id)).Select(p => Find(p[0] == i_id ? p[1] : p[0])).Where(p => p != null);
		}

		private static bool AreFriends(string i_a, string i_b)
		{
			return s_friendships.Contains(PairKey(i_a, i_b));
		}

		private static bool IsBlocked(string i_a, string i_b)
		{
			return s_blocks.Contains(i_a + "|" + i_b) || s_blocks.Contains(i_b + "|" + i_a);
		}

		private static bool IsBetween(Request i_request, string i_a, string i_b)
		{
			return (i_request.From == i_a && i_request.To == i_b) || (i_request.From == i_b && i_request.To == i_a);
		}

		private static string PairKey(string i_a, string i_b)
		{
			return string.CompareOrdinal(i_a, i_b) < 0 ? i_a + "|" + i_b : i_b + "|" + i_a;
		}

		private static bool Flag(JObject i_request, string i_name)
		{
			return (bool?)i_request[i_name] ?? false;
		}

		private static int Response(JObject i_request)
		{
			return (int?)i_request["ResponseType"] ?? 0;
		}

		private static DateTimeOffset Now()
		{
			return DateTimeOffset.UtcNow.AddHours(s_clockHours);
		}

		private static Player Find(string i_id)
		{
			Player player;
			return i_id != null && s_players.TryGetValue(i_id, out player) ? player : null;
		}

		private static string NewId(string i_prefix)
		{
			return i_prefix + "-" + (++s_nextId);
		}

		// 8 characters, without the easily confused 0/O and 1/I.
		private static string NewTag()
		{
			string tag;
			do
			{
				tag = new string(Enumerable.Range(0, 8).Select(i => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[s_random.Next(32)]).ToArray());
			}
			while (s_players.Values.Any(p => p.Tag == tag));
			return tag;
		}

		// A JSON object of name/value pairs.
		private static string Answer(params object[] i_pairs)
		{
			JObject answer = new JObject();
			for (int i = 0; i < i_pairs.Length; i += 2)
			{
				answer[(string)i_pairs[i]] = i_pairs[i + 1] as JToken ?? (i_pairs[i + 1] == null ? JValue.CreateNull() : JToken.FromObject(i_pairs[i + 1]));
			}
			return answer.ToString(Formatting.None);
		}

		private static string Error(string i_message, int i_code)
		{
			return Answer("Error", i_message, "Code", i_code);
		}
	}
}
