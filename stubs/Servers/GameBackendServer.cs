// Stand-in for the game backend (GBS): sign-in, the social module (profiles, friends, friend
// requests, gifts, blocks, camp data), live events, the registered A/B test, application settings
// and server time. Static and in memory; JSON strings in and out, none of the game's types.
// A run or test fills it through AddPlayer, MakeFriends, SetCurrentLiveEvent, SetRegisteredABTest,
// SetAppSettings and ServerTimeOffsetSeconds, and may act as any player through Send.
// Errors are answered as {"Error": "...", "Code": n}; Code 503 while Available is false.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Servers
{
    public static class GameBackendServer
    {
        // Friend request and gift states.
        public const int k_statusPending = 0;
        public const int k_statusAccepted = 1;
        public const int k_statusDeclined = 2;

        // Response type of RespondFriendRequest / RespondGiftRequest(Bulk): 1 accepts, any other
        // value declines.
        public const int k_responseAccept = 1;

        // Friend status on friend list entries.
        public const int k_friendStatusActive = 1;
        public const int k_friendStatusHidden = 2;
        public const int k_friendStatusBlocked = 3;

        // ProfileType of a profile, as seen by the player asking.
        public const int k_profileTypeOther = 0;
        public const int k_profileTypeFriend = 1;

        private const string k_tagChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        private class Player
        {
            public string PlayerId;
            public string DeviceId;
            public string PlayerTag;
            public string PlayerName = string.Empty;
            public string CampName = string.Empty;
            public string ProfilePictureURL = string.Empty;
            public int StarCount;
            public int DragonPower;
            public int Score;
            public int DragonsDiscovered;
            public string BestLevelId = string.Empty;
            public string HomeSaveData;
            public string MonstersSaveData;
            public bool SocialEnabled;
        }

        private class FriendRequest
        {
            public string Key;
            public string From;
            public string To;
            public string Source;
            public int Status;
        }

        private class Gift
        {
            public string Key;
            public string From;
            public string To;
            public string GiftId;
            public int Status;
        }

        private static readonly Dictionary<string, Player> s_players = new Dictionary<string, Player>();
        private static readonly HashSet<string> s_friendships = new HashSet<string>();     // "a|b", a < b
        private static readonly HashSet<string> s_hidden = new HashSet<string>();          // "owner|friend"
        private static readonly HashSet<string> s_blocks = new HashSet<string>();          // "blocker|blocked"
        private static readonly List<FriendRequest> s_friendRequests = new List<FriendRequest>();
        private static readonly List<Gift> s_gifts = new List<Gift>();
        private static readonly Dictionary<string, string> s_appSettings = new Dictionary<string, string>();
        private static string s_currentLiveEvent;
        private static string s_registeredABTest;
        private static int s_nextId;
        private static Random s_random = new Random(0);

        /// <summary>False simulates the backend being down: every call then answers an error.</summary>
        public static bool Available = true;

        /// <summary>Server time minus real time, in seconds.</summary>
        public static double ServerTimeOffsetSeconds;

        public static void Reset()
        {
            s_players.Clear();
            s_friendships.Clear();
            s_hidden.Clear();
            s_blocks.Clear();
            s_friendRequests.Clear();
            s_gifts.Clear();
            s_appSettings.Clear();
            s_currentLiveEvent = null;
            s_registeredABTest = null;
            s_nextId = 0;
            s_random = new Random(0);
            Available = true;
            ServerTimeOffsetSeconds = 0;
        }

        #region Run / test set-up

        /// <summary>
        /// Adds a player from JSON with any of: PlayerId, PlayerTag, PlayerName, CampName,
        /// ProfilePictureURL, MetaProfile {StarCount, DragonPower, Score, DragonsDiscovered,
        /// BestLevelId}, HomeSaveData, MonstersSaveData, SocialEnabled (default true). Missing id
        /// and tag are generated. Returns the player id.
        /// </summary>
        public static string AddPlayer(string i_playerJson)
        {
            JObject json = JObject.Parse(i_playerJson);
            Player player = new Player();
            player.PlayerId = (string)json["PlayerId"] ?? NewId("player");
            player.PlayerTag = ((string)json["PlayerTag"] ?? NewTag()).ToUpperInvariant();
            player.PlayerName = (string)json["PlayerName"] ?? string.Empty;
            player.CampName = (string)json["CampName"] ?? string.Empty;
            player.ProfilePictureURL = (string)json["ProfilePictureURL"] ?? string.Empty;
            player.HomeSaveData = (string)json["HomeSaveData"];
            player.MonstersSaveData = (string)json["MonstersSaveData"];
            player.SocialEnabled = (bool?)json["SocialEnabled"] ?? true;
            if (json["MetaProfile"] is JObject meta)
            {
                SetMetaProfile(player, meta);
            }
            s_players[player.PlayerId] = player;
            return player.PlayerId;
        }

        /// <summary>The stored player as JSON (its profile as the game sees it, plus PlayerId,
        /// HomeSaveData, MonstersSaveData, SocialEnabled), or null.</summary>
        public static string GetPlayer(string i_playerId)
        {
            Player player = Find(i_playerId);
            if (player == null)
            {
                return null;
            }
            JObject json = Profile(player, null);
            json["PlayerId"] = player.PlayerId;
            json["HomeSaveData"] = player.HomeSaveData;
            json["MonstersSaveData"] = player.MonstersSaveData;
            json["SocialEnabled"] = player.SocialEnabled;
            return json.ToString(Formatting.None);
        }

        /// <summary>The id of the player signed in from that device, or null.</summary>
        public static string GetPlayerIdForDevice(string i_deviceId)
        {
            Player player = s_players.Values.FirstOrDefault(p => p.DeviceId == i_deviceId);
            return player != null ? player.PlayerId : null;
        }

        public static void MakeFriends(string i_playerA, string i_playerB)
        {
            s_friendships.Add(PairKey(i_playerA, i_playerB));
        }

        /// <summary>Puts i_friendId on i_playerId's hidden friends list.</summary>
        public static void HideFriend(string i_playerId, string i_friendId)
        {
            s_hidden.Add(i_playerId + "|" + i_friendId);
        }

        /// <summary>The current live event as the game reads it (LiveEventRO JSON); null for none.</summary>
        public static void SetCurrentLiveEvent(string i_liveEventJson)
        {
            s_currentLiveEvent = i_liveEventJson;
        }

        /// <summary>The A/B test the players are registered to (JSON with TestName, VariantName,
        /// VariantData {key: value}); null for none.</summary>
        public static void SetRegisteredABTest(string i_testJson)
        {
            s_registeredABTest = i_testJson;
        }

        /// <summary>Settings of one application (JSON with CurrentVersion, ForceUpdate).</summary>
        public static void SetAppSettings(string i_appId, string i_settingsJson)
        {
            s_appSettings[i_appId] = i_settingsJson;
        }

        #endregion

        #region Calls from the game

        /// <summary>
        /// Signs in the player of a device, creating the player on the first sign-in. Answers
        /// {"PlayerId", "PlayerTag"}.
        /// </summary>
        public static string SignIn(string i_deviceId)
        {
            if (!Available)
            {
                return Error("Service unavailable", 503);
            }
            if (string.IsNullOrEmpty(i_deviceId))
            {
                return Error("Missing device id", 400);
            }
            Player player = s_players.Values.FirstOrDefault(p => p.DeviceId == i_deviceId);
            if (player == null)
            {
                player = new Player();
                player.PlayerId = NewId("player");
                player.PlayerTag = NewTag();
                player.DeviceId = i_deviceId;
                s_players[player.PlayerId] = player;
            }
            return new JObject { ["PlayerId"] = player.PlayerId, ["PlayerTag"] = player.PlayerTag }.ToString(Formatting.None);
        }

        /// <summary>
        /// Answers one call of i_playerId (null for the calls that need no player: GetServerTime,
        /// GetApplicationSettings, GetCurrentLiveEvent, GetRegisteredABTest).
        /// </summary>
        public static string Send(string i_operation, string i_playerId, string i_requestJson)
        {
            if (!Available)
            {
                return Error("Service unavailable", 503);
            }
            JObject request = string.IsNullOrEmpty(i_requestJson) ? new JObject() : JObject.Parse(i_requestJson);

            switch (i_operation)
            {
                case "GetServerTime":
                    return new JObject { ["ServerTime"] = DateTimeOffset.UtcNow.AddSeconds(ServerTimeOffsetSeconds).ToUnixTimeMilliseconds() }.ToString(Formatting.None);
                case "GetApplicationSettings":
                    {
                        string settings;
                        string appId = (string)request["AppId"] ?? string.Empty;
                        return s_appSettings.TryGetValue(appId, out settings) ? settings : Error("No settings for application " + appId, 404);
                    }
                case "GetCurrentLiveEvent":
                    return new JObject { ["LiveEvent"] = s_currentLiveEvent != null ? JToken.Parse(s_currentLiveEvent) : JValue.CreateNull() }.ToString(Formatting.None);
                case "GetRegisteredABTest":
                    return new JObject { ["Test"] = s_registeredABTest != null ? JToken.Parse(s_registeredABTest) : JValue.CreateNull() }.ToString(Formatting.None);
            }

            Player me = Find(i_playerId);
            if (me == null)
            {
                return Error("Not signed in", 401);
            }

            switch (i_operation)
            {
                case "EnableSocialModuleForPlayer":
                    me.SocialEnabled = true;
                    return ProfileAnswer(me);
                case "UpdatePlayerMetaProfile":
                    if (request["MetaProfile"] is JObject meta)
                    {
                        SetMetaProfile(me, meta);
                    }
                    return ProfileAnswer(me);
                case "UpdatePlayerProfileCampData":
                    me.CampName = (string)request["CampName"] ?? string.Empty;
                    me.ProfilePictureURL = (string)request["ProfilePictureURL"] ?? string.Empty;
                    return ProfileAnswer(me);
                case "GetFriendLists":
                    return GetFriendLists(me, request);
                case "GetGiftLists":
                    return GetGiftLists(me, request);
                case "GetFriendRequests":
                    return GetFriendRequests(me);
                case "SendGift":
                    return SendGift(me, request);
                case "RespondGiftRequest":
                    return RespondGiftRequest(me, request);
                case "RespondGiftRequestBulk":
                    return RespondGiftRequestBulk(me, request);
                case "SendFriendRequest":
                    return SendFriendRequest(me, request);
                case "RespondFriendRequest":
                    return RespondFriendRequest(me, request);
                case "GetPlayerProfileByTag":
                    {
                        string tag = ((string)request["PlayerTag"] ?? string.Empty).ToUpperInvariant();
                        Player found = s_players.Values.FirstOrDefault(p => p.PlayerTag == tag && p.SocialEnabled);
                        if (found == null)
                        {
                            return Error("No player with tag " + tag, 404);
                        }
                        return new JObject { ["PlayerProfile"] = Profile(found, me) }.ToString(Formatting.None);
                    }
                case "GetPlayerProfileByIDList":
                    {
                        JArray profiles = new JArray();
                        foreach (JToken id in (request["PlayerIDs"] as JArray) ?? new JArray())
                        {
                            Player found = Find((string)id);
                            if (found != null)
                            {
                                profiles.Add(Profile(found, me));
                            }
                        }
                        return new JObject { ["PlayerProfiles"] = profiles }.ToString(Formatting.None);
                    }
                case "GetRandomFriendSuggestions":
                    return GetRandomFriendSuggestions(me, request);
                case "GetPlayerCampData":
                    {
                        Player found = Find((string)request["PlayerID"]);
                        if (found == null)
                        {
                            return Error("Unknown player", 404);
                        }
                        return new JObject { ["PlayerHomeSaveData"] = found.HomeSaveData, ["PlayerMonstersSaveData"] = found.MonstersSaveData }.ToString(Formatting.None);
                    }
                case "BlockPlayer":
                    {
                        Player found = Find((string)request["PlayerID"]);
                        if (found == null)
                        {
                            return Error("Unknown player", 404);
                        }
                        // Blocking ends the friendship and drops the pending requests between the two.
                        s_blocks.Add(me.PlayerId + "|" + found.PlayerId);
                        s_friendships.Remove(PairKey(me.PlayerId, found.PlayerId));
                        s_friendRequests.RemoveAll(r => r.Status == k_statusPending && IsBetween(r.From, r.To, me.PlayerId, found.PlayerId));
                        return "{}";
                    }
                case "UnblockPlayer":
                    {
                        if (!s_blocks.Remove(me.PlayerId + "|" + (string)request["PlayerID"]))
                        {
                            return Error("Player is not blocked", 400);
                        }
                        return "{}";
                    }
            }
            return Error("Unknown operation " + i_operation, 400);
        }

        #endregion

        #region Social module

        private static string GetFriendLists(Player i_me, JObject i_request)
        {
            JArray active = new JArray();
            JArray hidden = new JArray();
            JArray blocked = new JArray();
            foreach (Player friend in FriendsOf(i_me.PlayerId))
            {
                bool isHidden = s_hidden.Contains(i_me.PlayerId + "|" + friend.PlayerId);
                JObject entry = new JObject
                {
                    ["ProfileData"] = Profile(friend, i_me),
                    ["Source"] = FriendSource(i_me.PlayerId, friend.PlayerId),
                    ["Status"] = isHidden ? k_friendStatusHidden : k_friendStatusActive
                };
                (isHidden ? hidden : active).Add(entry);
            }
            foreach (string key in s_blocks.Where(k => k.StartsWith(i_me.PlayerId + "|", StringComparison.Ordinal)))
            {
                Player other = Find(key.Substring(i_me.PlayerId.Length + 1));
                if (other != null)
                {
                    blocked.Add(new JObject { ["ProfileData"] = Profile(other, i_me), ["Source"] = null, ["Status"] = k_friendStatusBlocked });
                }
            }

            JObject answer = new JObject();
            answer["ActiveFriendsList"] = Flag(i_request, "FetchActiveFriends") ? active : null;
            answer["HiddenFriendsList"] = Flag(i_request, "FetchHiddenFriends") ? hidden : null;
            answer["BlockedPlayersList"] = Flag(i_request, "FetchBlockedPlayers") ? blocked : null;
            return answer.ToString(Formatting.None);
        }

        private static string GetGiftLists(Player i_me, JObject i_request)
        {
            JObject answer = new JObject();
            if (Flag(i_request, "FetchReceivedGifts"))
            {
                answer["ReceivedGiftsList"] = new JArray(s_gifts.Where(g => g.To == i_me.PlayerId && g.Status == k_statusPending)
                    .Select(g => GiftEntry(g, g.From, i_me)));
            }
            if (Flag(i_request, "FetchSentGifts"))
            {
                answer["SentGiftsList"] = new JArray(s_gifts.Where(g => g.From == i_me.PlayerId)
                    .Select(g => GiftEntry(g, g.To, i_me)));
            }
            return answer.ToString(Formatting.None);
        }

        private static JObject GiftEntry(Gift i_gift, string i_participantId, Player i_me)
        {
            Player participant = Find(i_participantId);
            return new JObject
            {
                ["ParticipantPlayerProfile"] = participant != null ? Profile(participant, i_me) : null,
                ["RequestKey"] = i_gift.Key,
                ["GiftID"] = i_gift.GiftId
            };
        }

        private static string GetFriendRequests(Player i_me)
        {
            JArray received = new JArray();
            foreach (FriendRequest request in s_friendRequests.Where(r => r.To == i_me.PlayerId && r.Status == k_statusPending))
            {
                Player requester = Find(request.From);
                received.Add(new JObject
                {
                    ["RequesterPlayerProfile"] = requester != null ? Profile(requester, i_me) : null,
                    ["RequestKey"] = request.Key,
                    ["FriendSource"] = request.Source,
                    ["RequestStatus"] = request.Status
                });
            }
            JArray sentIds = new JArray(s_friendRequests.Where(r => r.From == i_me.PlayerId && r.Status == k_statusPending).Select(r => r.To).Distinct());
            return new JObject { ["ActiveFriendRequestsList"] = received, ["ActiveSentFriendRequestsIDList"] = sentIds }.ToString(Formatting.None);
        }

        private static string SendGift(Player i_me, JObject i_request)
        {
            Player recipient = Find((string)i_request["RecipientPlayerID"]);
            if (recipient == null)
            {
                return Error("Unknown player", 404);
            }
            if (IsBlockedEitherWay(i_me.PlayerId, recipient.PlayerId))
            {
                return Error("Player is blocked", 403);
            }
            Gift gift = new Gift
            {
                Key = NewId("gift"),
                From = i_me.PlayerId,
                To = recipient.PlayerId,
                GiftId = (string)i_request["GiftID"],
                Status = k_statusPending
            };
            s_gifts.Add(gift);
            return new JObject { ["GiftKey"] = gift.Key }.ToString(Formatting.None);
        }

        private static string RespondGiftRequest(Player i_me, JObject i_request)
        {
            string key = (string)i_request["GiftKey"];
            int responseType = (int?)i_request["ResponseType"] ?? 0;
            Gift gift = s_gifts.FirstOrDefault(g => g.Key == key && g.To == i_me.PlayerId && g.Status == k_statusPending);
            if (gift == null)
            {
                return Error("No pending gift " + key, 404);
            }
            gift.Status = responseType == k_responseAccept ? k_statusAccepted : k_statusDeclined;
            return new JObject { ["GiftKey"] = gift.Key, ["ResponseType"] = responseType }.ToString(Formatting.None);
        }

        private static string RespondGiftRequestBulk(Player i_me, JObject i_request)
        {
            int responseType = (int?)i_request["ResponseType"] ?? 0;
            JArray keys = new JArray();
            foreach (Gift gift in s_gifts.Where(g => g.To == i_me.PlayerId && g.Status == k_statusPending))
            {
                gift.Status = responseType == k_responseAccept ? k_statusAccepted : k_statusDeclined;
                keys.Add(gift.Key);
            }
            return new JObject { ["GiftKeys"] = keys, ["ResponseType"] = responseType }.ToString(Formatting.None);
        }

        private static string SendFriendRequest(Player i_me, JObject i_request)
        {
            Player target = Find((string)i_request["TargetPlayerID"]);
            if (target == null)
            {
                return Error("Unknown player", 404);
            }
            if (target.PlayerId == i_me.PlayerId)
            {
                return Error("Cannot befriend yourself", 400);
            }
            if (AreFriends(i_me.PlayerId, target.PlayerId))
            {
                return Error("Already friends", 409);
            }
            if (IsBlockedEitherWay(i_me.PlayerId, target.PlayerId))
            {
                return Error("Player is blocked", 403);
            }
            FriendRequest request = s_friendRequests.FirstOrDefault(r => r.From == i_me.PlayerId && r.To == target.PlayerId && r.Status == k_statusPending);
            if (request == null)
            {
                request = new FriendRequest
                {
                    Key = NewId("friendrequest"),
                    From = i_me.PlayerId,
                    To = target.PlayerId,
                    Source = (string)i_request["FriendSource"],
                    Status = k_statusPending
                };
                s_friendRequests.Add(request);
            }
            return new JObject
            {
                ["SendFriendRequest"] = new JObject { ["RequestKey"] = request.Key, ["Source"] = request.Source, ["Status"] = request.Status }
            }.ToString(Formatting.None);
        }

        private static string RespondFriendRequest(Player i_me, JObject i_request)
        {
            string key = (string)i_request["RequestKey"];
            int responseType = (int?)i_request["ResponseType"] ?? 0;
            FriendRequest request = s_friendRequests.FirstOrDefault(r => r.Key == key && r.To == i_me.PlayerId && r.Status == k_statusPending);
            if (request == null)
            {
                return Error("No pending friend request " + key, 404);
            }
            if (responseType == k_responseAccept)
            {
                request.Status = k_statusAccepted;
                s_friendships.Add(PairKey(request.From, request.To));
                // A request the other way round is settled by the new friendship too.
                foreach (FriendRequest reverse in s_friendRequests.Where(r => r.From == request.To && r.To == request.From && r.Status == k_statusPending))
                {
                    reverse.Status = k_statusAccepted;
                }
            }
            else
            {
                request.Status = k_statusDeclined;
            }
            return new JObject { ["RequestKey"] = request.Key }.ToString(Formatting.None);
        }

        private static string GetRandomFriendSuggestions(Player i_me, JObject i_request)
        {
            int count = (int?)i_request["Count"] ?? 0;
            List<Player> candidates = s_players.Values
                .Where(p => p.SocialEnabled && p.PlayerId != i_me.PlayerId && !AreFriends(i_me.PlayerId, p.PlayerId)
                    && !IsBlockedEitherWay(i_me.PlayerId, p.PlayerId)
                    && !s_friendRequests.Any(r => r.Status == k_statusPending && IsBetween(r.From, r.To, i_me.PlayerId, p.PlayerId)))
                .OrderBy(p => p.PlayerId, StringComparer.Ordinal)
                .ToList();
            JArray suggestions = new JArray();
            while (suggestions.Count < count && candidates.Count > 0)
            {
                int index = s_random.Next(candidates.Count);
                suggestions.Add(Profile(candidates[index], i_me));
                candidates.RemoveAt(index);
            }
            return new JObject { ["RandomFriendSuggestions"] = suggestions }.ToString(Formatting.None);
        }

        #endregion

        #region Helpers

        private static JObject Profile(Player i_player, Player i_viewer)
        {
            return new JObject
            {
                ["GGClientID"] = i_player.PlayerId,
                ["PlayerTag"] = i_player.PlayerTag,
                ["PlayerName"] = i_player.PlayerName,
                ["CampName"] = i_player.CampName,
                ["ProfilePictureURL"] = i_player.ProfilePictureURL,
                ["MetaProfile"] = new JObject
                {
                    ["StarCount"] = i_player.StarCount,
                    ["DragonPower"] = i_player.DragonPower,
                    ["Score"] = i_player.Score,
                    ["DragonsDiscovered"] = i_player.DragonsDiscovered,
                    ["BestLevelId"] = i_player.BestLevelId
                },
                ["ProfileType"] = i_viewer != null && AreFriends(i_viewer.PlayerId, i_player.PlayerId) ? k_profileTypeFriend : k_profileTypeOther
            };
        }

        private static string ProfileAnswer(Player i_me)
        {
            return new JObject { ["PlayerProfile"] = Profile(i_me, i_me) }.ToString(Formatting.None);
        }

        private static void SetMetaProfile(Player i_player, JObject i_meta)
        {
            i_player.StarCount = (int?)i_meta["StarCount"] ?? 0;
            i_player.DragonPower = (int?)i_meta["DragonPower"] ?? 0;
            i_player.Score = (int?)i_meta["Score"] ?? 0;
            i_player.DragonsDiscovered = (int?)i_meta["DragonsDiscovered"] ?? 0;
            i_player.BestLevelId = (string)i_meta["BestLevelId"] ?? string.Empty;
        }

        private static IEnumerable<Player> FriendsOf(string i_playerId)
        {
            foreach (string key in s_friendships)
            {
                string[] pair = key.Split('|');
                string other = pair[0] == i_playerId ? pair[1] : (pair[1] == i_playerId ? pair[0] : null);
                Player friend = other != null ? Find(other) : null;
                if (friend != null)
                {
                    yield return friend;
                }
            }
        }

        // The source of the request that made the friendship, if there was one.
        private static string FriendSource(string i_playerA, string i_playerB)
        {
            FriendRequest request = s_friendRequests.LastOrDefault(r => r.Status == k_statusAccepted && IsBetween(r.From, r.To, i_playerA, i_playerB));
            return request != null ? request.Source : null;
        }

        private static bool AreFriends(string i_playerA, string i_playerB)
        {
            return s_friendships.Contains(PairKey(i_playerA, i_playerB));
        }

        private static bool IsBlockedEitherWay(string i_playerA, string i_playerB)
        {
            return s_blocks.Contains(i_playerA + "|" + i_playerB) || s_blocks.Contains(i_playerB + "|" + i_playerA);
        }

        private static bool IsBetween(string i_from, string i_to, string i_playerA, string i_playerB)
        {
            return (i_from == i_playerA && i_to == i_playerB) || (i_from == i_playerB && i_to == i_playerA);
        }

        private static string PairKey(string i_playerA, string i_playerB)
        {
            return string.CompareOrdinal(i_playerA, i_playerB) < 0 ? i_playerA + "|" + i_playerB : i_playerB + "|" + i_playerA;
        }

        private static bool Flag(JObject i_request, string i_name)
        {
            return (bool?)i_request[i_name] ?? false;
        }

        private static Player Find(string i_playerId)
        {
            Player player;
            return i_playerId != null && s_players.TryGetValue(i_playerId, out player) ? player : null;
        }

        private static string NewId(string i_prefix)
        {
            s_nextId++;
            return i_prefix + "-" + s_nextId;
        }

        private static string NewTag()
        {
            string tag;
            do
            {
                char[] chars = new char[8];
                for (int i = 0; i < chars.Length; i++)
                {
                    chars[i] = k_tagChars[s_random.Next(k_tagChars.Length)];
                }
                tag = new string(chars);
            }
            while (s_players.Values.Any(p => p.PlayerTag == tag));
            return tag;
        }

        private static string Error(string i_message, int i_code)
        {
            return new JObject { ["Error"] = i_message, ["Code"] = i_code }.ToString(Formatting.None);
        }

        #endregion
    }
}
