/*
 * Runs the live event's gacha chests. It decides whether the small chest is free, shows the
 * countdown to the next free one, and handles a purchase: it charges premium currency or restarts
 * the free timer, rolls the rewards, and drops a chest holding them onto the board. Free status
 * compares the last free opening, stored as a UTC file time in the current event's save data, with
 * the static unlock period set by SetGachaUnlockPeriod. Every clock read adds the timer service's
 * RemoteLocalTimeDelta seconds to UtcNow, so stamps and comparisons share one adjusted clock. The
 * gacha definition is static too, and TryPurchaseGacha generates a dummy definition when none has
 * been set.
 */
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    public class GGGachaManager
    {
        /// <summary>
        /// Tier table used by TryPurchaseGacha. It stays null until SetGachaDefinition is called or
        /// TryPurchaseGacha fills it with the dummy definition.
        /// </summary>
        private static LiveEventGachaRO gachaDefinition;
        /// <summary>
        /// Defaults to TimeSpan.Zero until set, in which case any positive time since the last free
        /// opening counts as unlocked.
        /// </summary>
        private static TimeSpan gachaUnlockPeriod;

        // Time must be stored in UTC
        // This is the time the last free gacha was opened
        private static DateTime GetTimeOfLastFreeGacha()
        {
            // The saved value is a Windows file time, so FromFileTimeUtc returns the instant
            // written by ResetGachaTimer. A saved 0 converts to the start of 1601, so an unused
            // timer reads as long expired.
            var saveData = Singleton<GGEventManager>.Instance.GetEventSaveDataForCurrentEvent();
            return DateTime.FromFileTimeUtc(saveData.m_timeOfLastFreeGacha);
        }

        public static void SetGachaUnlockPeriod(TimeSpan gachaUnlockPeriod)
        {
            GGGachaManager.gachaUnlockPeriod = gachaUnlockPeriod;
        }

        public static void ResetGachaTimer()
        {
            var saveData = Singleton<GGEventManager>.Instance.GetEventSaveDataForCurrentEvent();
            // Stamps the current time on the server-adjusted clock and saves the player data at
            // once, so the new stamp survives a restart.
            saveData.m_timeOfLastFreeGacha = DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta).ToFileTimeUtc();
            GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
        }

        /// <summary>
        /// Free only while there is a current event, the last free stamp is not later than that
        /// event's end time, and more than gachaUnlockPeriod has passed since the stamp. Example:
        /// with a 4 h period, a stamp 3 h ago gives false and a stamp 5 h ago gives true.
        /// </summary>
        public static bool IsGachaFree()
        {
            var timeSinceLastGacha = DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta) - GetTimeOfLastFreeGacha();

            //If no event, gacha shouldnt show up
            if (Singleton<GGEventManager>.Instance.GetCurrentEvent() == null)
                return false;

            //If last free gacha is not considered for the current event, gacha shouldnt show up
            if (GetTimeOfLastFreeGacha() > Singleton<GGEventManager>.Instance.GetCurrentEvent().GetEventEndTime())
                return false;
             
            //At this point, we should show a free gacha
            if (timeSinceLastGacha > gachaUnlockPeriod)
                return true;

            // Also reached when the elapsed time equals the period exactly, because the test is
            // strict. GetGachaCountdownText then shows a zero countdown rather than the free
            // label.
            return false;
        }

        public static string GetGachaCountdownText()
        {
            var timeSinceLastGacha = DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta) - GetTimeOfLastFreeGacha();
            // Example: with a 4 h period and a free opening 3 h 20 min ago, 40 min remain and go
            // to FormatTimeSpan. Once the elapsed time passes the period, the remainder turns
            // negative.
            var remainingTimeFromGachaUnlockPeriod = gachaUnlockPeriod - timeSinceLastGacha;
            // Only a negative remainder shows the free label. Unlike IsGachaFree, this does not
            // check for a current event.
            if (remainingTimeFromGachaUnlockPeriod.Ticks < 0)
            {
                return ScriptLocalization.Script.Event_Gacha_Free_Label;
            }
            return string.Format(ScriptLocalization.Script.Event_Gacha_Free_In, GGEventDefinition.FormatTimeSpan(remainingTimeFromGachaUnlockPeriod));
        }

        public static void SetGachaDefinition(LiveEventGachaRO gachaDefinition)
        {
            GGGachaManager.gachaDefinition = gachaDefinition;
        }

        public static LiveEventGachaRO GetGachaDefinition()
        {
            return GGGachaManager.gachaDefinition;
        }

        public static LiveEventGachaRO GenerateDummyGachaDefinition()
        {
            // Built when no definition has been set: one tier costing 5, giving 5–15 currency and
            // 2–3 draws from five random entries.
            var gachaDefinition = new LiveEventGachaRO();

            string[] items = new string[] { "Dreamflower_2", "Magic_Coin_1_Root", "Dragon_Tribal_0", "Life_Orb_3_Root", "RainbowFlower_Seeds" };
            var tier = new LiveEventGachaTierRO();
            tier.PrefabName = "Event_Space_Chest_1";
            tier.Cost = 5;
            tier.MinResource = 5;
            tier.MaxResource = 15;
            tier.MinRewards = 2;
            tier.MaxRewards = 3;
            tier.Items = GenerateDummyItems(items, 5);

            gachaDefinition.GachaTierMap = new Dictionary<string, LiveEventGachaTierRO>();
            // All three keys map to the same tier object, so small, medium and large behave
            // identically and share one Items array.
            gachaDefinition.GachaTierMap["small"] = tier;
            gachaDefinition.GachaTierMap["medium"] = tier;
            gachaDefinition.GachaTierMap["large"] = tier;

            return gachaDefinition;
        }

        private static LiveEventGachaEntryRO[] GenerateDummyItems(string[] items, int size)
        {
            var gachaEntries = new LiveEventGachaEntryRO[size];
            for (int i = 0; i < size; i++)
            {
                var gachaEntry = new LiveEventGachaEntryRO();
                // Unity's integer Random.Range excludes its max, so quantities are 1–3, weights
                // are 5–19, and every index stays inside items.
                gachaEntry.Quantity = UnityEngine.Random.Range(1, 4);
                gachaEntry.Weight = UnityEngine.Random.Range(5, 20);
                gachaEntry.RewardId = items[UnityEngine.Random.Range(0, items.Length)];
                gachaEntries[i] = gachaEntry;
            }
            return gachaEntries;
        }

        /// <summary>
        /// Weighted pick of one entry: an entry's chance is its Weight divided by the sum of all
        /// weights.
        /// </summary>
        private static void GetRewardsFromGachaEntries(LiveEventGachaEntryRO[] gachaEntries, out string rewardId, out int quantity)
        {
            // create weights
            int total = 0;
            foreach (var entry in gachaEntries)
            {
                total += entry.Weight;
            }

            // get random value based on weights
            int rand = Mathf.FloorToInt((total * UnityEngine.Random.value));

            // select reward
            total = 0;
            foreach (var entry in gachaEntries)
            {
                total += entry.Weight;
                // Each entry takes as many rolls as its weight; e.g. weights 5, 10, 5 take 0–4,
                // 5–14 and 15–19.
                if (total > rand)
                {
                    rewardId = entry.RewardId;
                    quantity = entry.Quantity;
                    return;
                }
            }
            // Reached when the array is empty, when all weights are zero, or when Random.value
            // returns exactly 1 so that rand equals total. The caller then adds nothing because
            // quantity is 0.
            rewardId = string.Empty;
            quantity = 0;

        }

        /// <summary>
        /// The values select the "small", "medium" and "large" keys of GachaTierMap, and only Small
        /// can be free.
        /// </summary>
        public enum GachaLevel
        {
            Small = 0,
            Medium = 1,
            Large = 2
        }

        /// <summary>
        /// onComplete gets false when the player cannot afford the tier and true after a chest is
        /// created. Paid tiers hand processPurchase to the confirmation modal instead of running it
        /// directly.
        /// </summary>
        public static void TryPurchaseGacha(GachaLevel gachaLevel, Action<bool> onComplete)
        {
            if (gachaDefinition == null)
            {
                gachaDefinition = GenerateDummyGachaDefinition();
            }

            LiveEventGachaTierRO gachaTier = null;
            bool isFree = IsGachaFree() && gachaLevel == GachaLevel.Small;

            switch (gachaLevel)
            {
                case GachaLevel.Small:
                    gachaTier = gachaDefinition.GachaTierMap["small"];
                    break;

                case GachaLevel.Medium:
                    gachaTier = gachaDefinition.GachaTierMap["medium"];
                    break;

                case GachaLevel.Large:
                    gachaTier = gachaDefinition.GachaTierMap["large"];
                    break;

                default:
                    break;
            }

            // Early check, so an unaffordable purchase shows the shortage notice without opening
            // the confirmation modal.
            if (!isFree && !Currencies.CanAfford(CurrencyID.Premium, gachaTier.Cost))
            {
                Currencies.ShowNotEnoughPremiumCurrency();
                onComplete.Invoke(false);
                return;
            }

            Action processPurchase = () =>
            {
                // Re-evaluated here because this action may run later from the modal, after the
                // free period or the balance has changed. The captured isFree is overwritten, so
                // the analytics call below reports the final state.
                isFree = IsGachaFree() && gachaLevel == GachaLevel.Small;

                if(!isFree && !Currencies.CanAfford(CurrencyID.Premium, gachaTier.Cost))
                {
                    Currencies.ShowNotEnoughPremiumCurrency();
                    onComplete.Invoke(false);
                    return;
                }

                // A free opening restarts the timer instead of charging, so IsGachaFree stays
                // false until the period passes again.
                if(!isFree)
                {
                    Currencies.Charge(CurrencyID.Premium, gachaTier.Cost);
                }
                else
                {
                    ResetGachaTimer();
                }

                // Random.Range's int max is exclusive, hence the +1: MinResource 5 and MaxResource
                // 15 give 5..15 inclusive.
                int targetCurrency = UnityEngine.Random.Range(gachaTier.MinResource, gachaTier.MaxResource + 1);

                var currentEvent = Singleton<GGEventManager>.Instance.GetCurrentEvent();
                var rewards = GetCurrencyRewards(currentEvent.currencyToPrefabNameDict, targetCurrency);

                // Each draw adds its RewardId quantity times, so draws of (A, 2) and (B, 1) append
                // A, A, B after the currency prefabs.
                int numberOfRewardsFromGacha = UnityEngine.Random.Range(gachaTier.MinRewards, gachaTier.MaxRewards + 1);
                for (int i = 0; i < numberOfRewardsFromGacha; i++)
                {
                    string rewardId;
                    int quantity;

                    GetRewardsFromGachaEntries(gachaTier.Items, out rewardId, out quantity);

                    for (int j = 0; j < quantity; j++)
                    {
                        rewards.Add(rewardId);
                    }
                }

                // Every reward id, currency or item, becomes one prefab in the bundle, which the
                // chest carries as its custom loot.
                var rewardPrefabs = new LootBundle();
                foreach (var rewardId in rewards)
                {
                    rewardPrefabs.AddLoot(PrefabDB.GetPrefab(rewardId));
                }

                var chestPrefab = PrefabDB.GetPrefab(gachaTier.PrefabName);
                var gachaChest = DrawnObject.CreateInFreeCell(chestPrefab, PrefabDB.GetPrefab("ParticleRoot_ShopBuyImpact"));
                gachaChest.CustomLootBundle = rewardPrefabs;

                FloatingText.CreateInfoText("+" + gachaChest.Definition.Name + "!", InfoTextColorID.Green, gachaChest, TextAppearLocationID.Right);

                AudioManager.Instance.Play(AudioManager.Instance.SFX_Moon_GachaHit);

                CameraManager.Instance.SetFollowTarget(gachaChest);

                // The reported cost is 0 for a free opening and the tier's premium cost otherwise.
                GGAnalyticsHelper.SendEconSpendEvent(CurrencyID.Premium, EnumEconSpendType.BUY_GACHA, Game.Instance.CurrentLevel.Data.LevelID, gachaChest.Definition, gachaChest.GetInstanceID(), isFree ? 0 : gachaTier.Cost);

                onComplete.Invoke(true);
            };


            // A free small chest skips confirmation and is processed at once. Every other purchase
            // opens the confirmation modal with processPurchase as its action.
            if (IsGachaFree() && gachaLevel == GachaLevel.Small)
            {
                processPurchase.Invoke();
            }
            else
            {
                var header = ScriptLocalization.Script.Dialog_ConfirmPurchase_Header;
                var body = ScriptLocalization.Script.Dialog_ConfirmPurchase_Body;
                var def = MatchObjectDefinition.Definitions[gachaTier.PrefabName];
                // The localized body contains a {NAME} token, which is replaced with the chest
                // definition's display name.
                body = body.Replace("{NAME}", def.Name);

                GuiManager.ShowModal_PurchaseConfirmation(header, body, CurrencyID.Premium, gachaTier.Cost, true, processPurchase, null, gachaTier.PrefabName, true);
            }
        }

        /// <summary>
        /// Gets the currency rewards based on dictionary passed in and the target currency amount
        /// </summary>
        /// <returns>The currency rewards.</returns>
        /// <param name="currencyToPrefabDict">Currency to prefab dict.</param>
        private static List<string> GetCurrencyRewards(Dictionary<int, string> currencyToPrefabDict, int targetCurrency)
        {
            var currencies = new List<string>();
            // Keys are taken in the reverse of the dictionary's enumeration order, so
            // denominations enumerated as 1, 5, 10 are split starting from 10.
            var currencyKeys = currencyToPrefabDict.Keys.Reverse().ToArray();
            foreach (var currency in currencyKeys)
            {
                // Greedy split: a target of 17 over 10, 5 and 1 gives one 10, one 5 and two 1
                // prefabs. Any remainder smaller than the last key is dropped.
                var numCurrencies = targetCurrency / currency;
                for (var i = 0; i < numCurrencies; i++)
                {
                    currencies.Add(currencyToPrefabDict[currency]);
                }
                targetCurrency = targetCurrency % currency;
            }
            return currencies;
        }
    }
}
