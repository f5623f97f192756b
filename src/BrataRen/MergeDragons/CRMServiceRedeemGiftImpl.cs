/*
 * Credits CRM gift records to the player and reports whether any were credited. CompleteRedeem
 * walks the list and keeps only records whose Status is "WAITING". It sends each one, by its
 * Product string, to a private helper. Each helper checks the product again, credits the matching
 * currency or the daily gem pack, saves player data and sends an analytics event. The caller adds
 * up the amounts for each kind, then shows one popup for the whole batch.
 */
using System.Collections.Generic;
using BrataRen.Framework;
using BrataRen.Framework.Logger;
using BrataRen.Framework.PersistData;
using BrataRen.Framework.PoolObjects;
using BrataRen.Framework.Services.CRMService;

namespace BrataRen.MergeDragons
{
	public class CRMServiceRedeemGiftImpl : ICRMServiceRedeemGiftImpl
	{
		LogWriter logger = GGLogger.GetLogWriter(typeof(CRMServiceRedeemGiftImpl), false);

		public CRMServiceRedeemGiftImpl()
		{}

		/// <summary>
		/// A null or empty list returns false with no popup. Gifts with an unknown product are
		/// skipped, and so are gifts in any status other than "WAITING". Amounts add up across
		/// duplicates: two gem gifts of 10 and 5 give an earnedGemCount of 15.
		/// </summary>
		public bool CompleteRedeem(List<RedeemGiftData> i_redeemedGifts)
		{
			bool isAnythingRedeemed = false;
			int earnedGemCount = 0;
			int earnedEmblemCount = 0;
			int earnedStoneCount = 0;
            bool i_isGempack30DayEarned = false;
			if(i_redeemedGifts != null && i_redeemedGifts.Count > 0)
			{
				for(int i = 0; i < i_redeemedGifts.Count; i++)
				{
					// The status comparison is exact and case-sensitive.
					if(!string.IsNullOrEmpty(i_redeemedGifts[i].Product) && !string.IsNullOrEmpty(i_redeemedGifts[i].Status) && i_redeemedGifts[i].Status == "WAITING")
					{
						switch(i_redeemedGifts[i].Product)
						{
							case "merge_dragons_gem":
                                isAnythingRedeemed = true;
								redeemGems(i_redeemedGifts[i]);
                                // The amount goes into the popup total whatever the helper
                                // returns.
                                earnedGemCount += i_redeemedGifts[i].Amount;
							break;
							case "merge_dragons_coin":
                                isAnythingRedeemed = true;
                                redeemEmblems(i_redeemedGifts[i]);
                                earnedEmblemCount += i_redeemedGifts[i].Amount;
							break;
							case "merge_dragons_stone":
                                isAnythingRedeemed = true;
                                redeemStones(i_redeemedGifts[i]);
                                earnedStoneCount += i_redeemedGifts[i].Amount;
							break;
							case "merge_dragons_gempack30day":
								isAnythingRedeemed = true;
								redeemGemPack30Day(i_redeemedGifts[i]);
								// The gem pack is tracked as a flag, so several gem-pack gifts
								// show in the popup as one.
								i_isGempack30DayEarned = true;
							break;
							default:
							break;
						}
					}
				}
			}

			if(isAnythingRedeemed)
			{
				// The popup is shown once, after the loop, with the totals for the whole list.
				GGUtils.ShowGemsAwardedPopup(earnedGemCount, earnedEmblemCount, earnedStoneCount, i_isGempack30DayEarned);
			}

			return isAnythingRedeemed;
		}

		private static bool redeemGems(RedeemGiftData i_giftData)
		{
			if(i_giftData.Product == "merge_dragons_gem")
			{
				// The value returned by Credit is subtracted from Amount for the analytics event:
				// an Amount of 100 with a return of 20 reports 80.
				int nonStore = Currencies.Credit(CurrencyID.Premium, i_giftData.Amount, EnumEconEarnType.CRM_CODE_REDEEM, null, null, null);
				GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());

				GGAnalyticsHelper.SendCRMGiftRedeemEconEarnEvent(CurrencyID.Premium, i_giftData.Amount - nonStore, i_giftData.ID);

				return true;
			}

			return false;
		}

		private static bool redeemEmblems(RedeemGiftData i_giftData)
		{
			if(i_giftData.Product == "merge_dragons_coin")
			{
				int nonCamp = Currencies.Credit(CurrencyID.Emblems, i_giftData.Amount, EnumEconEarnType.CRM_CODE_REDEEM, null, null, null);
				// Any positive amount that Credit returns is then created in the camp.
				if(nonCamp > 0)
				{		
					Currencies.CreateCurrencyInCamp(CurrencyID.Emblems, nonCamp);
				}
				// Player data is saved after all crediting and before the analytics event is sent.
				GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());

				GGAnalyticsHelper.SendCRMGiftRedeemEconEarnEvent(CurrencyID.Emblems, i_giftData.Amount, i_giftData.ID);

				return true;
			}

			return false;
		}

		private static bool redeemStones(RedeemGiftData i_giftData)
		{
			if(i_giftData.Product == "merge_dragons_stone")
			{
				int nonCamp = Currencies.Credit(CurrencyID.Stone, i_giftData.Amount, EnumEconEarnType.CRM_CODE_REDEEM, null, null, null);
				if(nonCamp > 0)
				{
					Currencies.CreateCurrencyInCamp(CurrencyID.Stone, nonCamp);
				}
				GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());

				GGAnalyticsHelper.SendCRMGiftRedeemEconEarnEvent(CurrencyID.Stone, i_giftData.Amount, i_giftData.ID);

				return true;
			}

			return false;
		}

		private static bool redeemGemPack30Day(RedeemGiftData i_giftData)
		{
			if(i_giftData.Product == "merge_dragons_gempack30day")
			{
				// The gift's Amount is not used; one daily gem pack is credited each time.
				DailyPass.CRM_CreditDailyGemPack();
				return true;
			}

			return false;
		}
	}
}
