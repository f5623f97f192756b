using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// The game's analytics events. Each one is logged and sent to the analytics back end.
	/// </summary>
	public static class GGAnalyticsHelper
	{
		private const string k_channel = "GGAnalytics";

		public static void SendCRMGiftRedeemEconEarnEvent(CurrencyID i_currency, int i_amount, string i_giftId)
		{
			send("econ_earn", new { currency = i_currency.ToString(), amount = i_amount, earn_type = "crm_gift_redeem", gift_id = i_giftId });
		}

		public static void SendEconSpendEvent(CurrencyID i_currency, EnumEconSpendType i_spendType, string i_levelId, MatchObjectDefinition i_item, int i_itemInstanceId, int i_amount)
		{
			send("econ_spend", new { currency = i_currency.ToString(), spend_type = i_spendType.ToString(), level_id = i_levelId, item = i_item != null ? i_item.Name : null, item_instance_id = i_itemInstanceId, amount = i_amount });
		}

		public static void SendChallengeFunnelEvent(string i_levelId, string i_step, float i_timeLeftSeconds)
		{
			send("challenge_funnel", new { level_id = i_levelId, step = i_step, time_left = i_timeLeftSeconds });
		}

		public static void SendEventFunnelEvent(string i_eventName, string i_step)
		{
			send("event_funnel", new { event_name = i_eventName, step = i_step });
		}

		public static void SendFirstStepsEvent(string i_area, string i_step, string i_order)
		{
			send("first_steps", new { area = i_area, step = i_step, order = i_order });
		}

		public static void SendFriendInviteEvent(string i_channel, List<string> i_recipientIds = null)
		{
			send("friend_invite", new { channel = i_channel, recipient_ids = i_recipientIds });
		}

		public static void SendFriendsEvent(string i_action, string i_targetPlayerId = null, string i_detail = null)
		{
			send("friends", new { action = i_action, target_player_id = i_targetPlayerId, detail = i_detail });
		}

		public static void SendLoadFailedEvent(string i_levelId)
		{
			send("load_failed", new { level_id = i_levelId });
		}

		public static void SendProfileEvent(string i_campName)
		{
			send("profile", new { camp_name = i_campName });
		}

		public static void SendRewardedFunnelEvent(string i_placement, string i_step)
		{
			send("rewarded_funnel", new { placement = i_placement, step = i_step });
		}

		public static void SendUIEvent(string i_screen, string i_element)
		{
			send("ui", new { screen = i_screen, element = i_element });
		}

		private static void send(string i_eventName, object i_parameters)
		{
			string parameters = JsonConvert.SerializeObject(i_parameters);
			Debug.Log("[Analytics] " + k_channel + " " + i_eventName + " " + parameters);
			AnalyticsServer.Send(k_channel, i_eventName, parameters);
		}
	}
}
