/*
 * Gives the player a CRM user id and redeems promo codes and waiting gifts with it. The id is read
 * from the persistency service, or made and stored on the first start. RedeemPromoCode goes on to
 * RedeemGift once the server accepts the code. RedeemGift fetches the waiting gifts, hands them to
 * the game's granting implementation and, if it reports a grant, consumes them on the server by
 * their ids. Start must run before either call, because both send m_userId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.CRMService
{
	/// <summary>
	/// Promo codes and gifts of the CRM server for the player's id (made on first start). The game's
	/// ICRMServiceRedeemGiftImpl grants the gifts; those it granted are marked redeemed.
	/// </summary>
	public class GGCRMService : AbstractService, ICRMService
	{
		/// <summary>
		/// The key under which the generated user id is kept, so the same CRM user is used on every
		/// launch.
		/// </summary>
		private const string k_userIdKey = "crm/userid";

		/// <summary>
		/// The service locator fills this field before Start runs, and Start reads and writes the
		/// user id through it.
		/// </summary>
		[ServiceDependency(typeof(IPersistencyService))]
		IPersistencyService persistencyService;

		private readonly ICRMServiceRedeemGiftImpl m_redeemGiftImpl;
		private string m_userId;

		public GGCRMService(ICRMServiceRedeemGiftImpl i_redeemGiftImpl) : base("CRMService")
		{
			m_redeemGiftImpl = i_redeemGiftImpl;
		}

		public override void Start()
		{
			m_userId = persistencyService.GetString(k_userIdKey, string.Empty);
			if (string.IsNullOrEmpty(m_userId))
			{
				// An empty stored value counts as no id. The "N" format gives 32 hex digits with
				// no dashes, and SetString's default i_saveNow writes it to disk at once.
				m_userId = Guid.NewGuid().ToString("N");
				persistencyService.SetString(k_userIdKey, m_userId);
			}
			CRMServer.RegisterPlayer(m_userId);
			logger.Info("CRM user " + m_userId);
		}

		public void RedeemPromoCode(string i_code, Action i_onSuccess, Action i_onError)
		{
			logger.Info("Redeeming promo code " + i_code);
			JObject response = JObject.Parse(CRMServer.RedeemPromoCode(m_userId, i_code));
			if (!(bool)response["success"])
			{
				logger.Info("Promo code " + i_code + " not accepted: " + (string)response["error"]);
				invoke(i_onError);
				return;
			}
			RedeemGift(i_onSuccess, i_onError);
		}

		public void RedeemGift(Action i_onSuccess, Action i_onError)
		{
			JObject response = JObject.Parse(CRMServer.GetWaitingGifts(m_userId));
			if (!(bool)response["success"])
			{
				logger.Info("Fetching gifts failed: " + (string)response["error"]);
				invoke(i_onError);
				return;
			}

			List<RedeemGiftData> gifts = response["gifts"].ToObject<List<RedeemGiftData>>();
			logger.Info(gifts.Count + " gift(s) waiting");
			// The gifts are consumed only when the implementation reports a grant. With zero gifts
			// it is not called at all, and i_onSuccess runs in both cases.
			if (gifts.Count > 0 && m_redeemGiftImpl.CompleteRedeem(gifts))
			{
				string[] ids = gifts.Select(g => g.ID).ToArray();
				CRMServer.ConsumeGifts(m_userId, JsonConvert.SerializeObject(ids));
				logger.Info("Gifts redeemed: " + string.Join(", ", ids));
			}
			invoke(i_onSuccess);
		}

		private static void invoke(Action i_callback)
		{
			if (i_callback != null)
			{
				i_callback();
			}
		}
	}
}
