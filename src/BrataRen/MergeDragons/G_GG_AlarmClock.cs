/*
 * Manages alarm bonus items on the home board and the three purchasable alarm clocks behind them.
 * As the star count reaches the thresholds in starGoals, OnStarCountUpdated and OnEnterHome spawn
 * Alarm_Bonus_0 items. Each spawn pass is capped at the three clocks minus those already on the
 * board, inside loot orbs or purchased. Consumed thresholds, purchased ids and the total sleep
 * reduction are static state, copied to and from SaveData_PlayerData by OnLoad and OnSave.
 * OnPurchaseAlarm records a purchase, recomputes the sleep reduction and replaces the board item
 * with Alarm_Bonus_1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>
    /// Plain data for one purchasable clock. The constructor does not set attachedDrawnObjectGuid.
    /// </summary>
    public class GGAlarmClock
    {
        public string id;
        public string iapId;
        public string prefabName;
        public int sleepReduction;
        public int timeout;
        public int discount;
        public string attachedDrawnObjectGuid;

        public GGAlarmClock(string id, string iapId, string prefabName, int sleepReduction, int timeout, int discount)
        {
            this.id = id;
            this.iapId = iapId;
            this.prefabName = prefabName;
            this.sleepReduction = sleepReduction;
            this.timeout = timeout;
            this.discount = discount;
        }
    }

    public static class GGAlarmClockManager
    {
        #region Persisted data

        /// <summary>
        /// Fixed catalogue in offer order; GetNextAlarmClock returns the first clock still
        /// available. The timeouts work out to 1800, 7200 and 86400, with discounts of 75, 25 and
        /// 0.
        /// </summary>
        private static readonly List<GGAlarmClock> alarmClocks = new List<GGAlarmClock>
        {
            new GGAlarmClock("alarm_bonus_1", "alarm_bonus_1", "Alarm_Bonus_0", 15, 30 * 60, 75),
            new GGAlarmClock("alarm_bonus_2", "alarm_bonus_2", "Alarm_Bonus_0", 15, 2 * 60 * 60, 25),
            new GGAlarmClock("alarm_bonus_3", "alarm_bonus_3", "Alarm_Bonus_0", 15, 24 * 60 * 60, 0)
        };

        //boarderline star goals updated as # of stars from a chain is added to star count
        private static readonly List<int> starGoals = new List<int>
        {
            10,
            15,
            22,
            40,
            55,
            70,
            125,
            135,
            145,
        };

        /// <summary>
        /// Its Count feeds the spawn limits and the sleep reduction, so each added entry reduces
        /// later spawns.
        /// </summary>
        private static HashSet<string> purchasedAlarmIds = new HashSet<string>();
        /// <summary>
        /// Star thresholds already consumed, whether they spawned an item or were skipped by
        /// OnEnterHome.
        /// </summary>
        private static HashSet<int> spawnedStarGoals = new HashSet<int>();
        private static int totalSleepReduction = 0;

        public static void OnLoad(SaveData_PlayerData playerData)
        {
            // New sets are built from the saved lists, and changes here reach the save object only
            // when OnSave copies them back.
            spawnedStarGoals = new HashSet<int>(playerData.spawnedStarGoals);
            purchasedAlarmIds = new HashSet<string>(playerData.purchasedAlarmIds);
            totalSleepReduction = playerData.totalSleepReduction;
        }

        public static void OnSave(SaveData_PlayerData playerData)
        {
            playerData.spawnedStarGoals = spawnedStarGoals.ToList();
            playerData.purchasedAlarmIds = purchasedAlarmIds.ToList();
            playerData.totalSleepReduction = totalSleepReduction;
        }

        #endregion

        public static GGAlarmClock GetNextAlarmClock()
        {
            // First catalogue clock that is neither purchased nor attached to an alarm bonus on
            // the board, or null when none is left. Except uses the class's default reference
            // equality.
            return alarmClocks.Where((a) => !purchasedAlarmIds.Contains(a.iapId))
                .Except(GetAlarmBonusesOnBoard().Where((a) => a.alarmClock != null).Select((a) => a.alarmClock))
                .FirstOrDefault();
        }

        public static GGAlarmClock GetAlarmClockWithId(string id)
        {
            return alarmClocks.FirstOrDefault((a) => a.id.Equals(id));
        }

        public static GGAlarmClock GetAlarmClockWithStoreId(string storeId)
        {
            return alarmClocks.FirstOrDefault((a) => a.iapId.Equals(storeId));
        }

        public static void OnStarCountUpdated()
        {
            if (!IsEnabled())
                return;

            if (!IsInHome())
                return;

            if (!CanSpawnAlarm())
                return;

            var starCount = GetStarCount();
            var awardingStarGoals = GetAwardingStarGoals(starCount);
            foreach (var starGoal in awardingStarGoals)
            {
                SpawnFor(starGoal);
            }
        }

        private static IEnumerable<int> GetAwardingStarGoals(int starCount)
        {
            var alarmBonusCount = GetAlarmBonusCountOnBoard();
            var purchaseCount = purchasedAlarmIds.Count;
            // Example: one bonus on the board and one purchase give 3 - 2 = 1, and the result is
            // clamped to 0..3.
            var spawnMax = Mathf.Clamp(alarmClocks.Count - (alarmBonusCount + purchaseCount), 0, 3);

            // Reached, unconsumed thresholds in list order, at most spawnMax of them. With 25
            // stars and 10 consumed, the candidates are 15 and 22, and a spawnMax of 1 yields 15.
            return starGoals.Where((s) => s <= starCount).Except(spawnedStarGoals).Take(spawnMax);
        }

        private static bool IsEnabled()
        {
            return MergeDragonsAppConfig.ALARM_BONUSES_ENABLED;
        }

        private static bool HasRemainingAlarms()
        {
            return purchasedAlarmIds.Count < alarmClocks.Count;
        }

        private static bool HasRemainingStarGoals()
        {
            return spawnedStarGoals.Count < starGoals.Count;
        }

        private static bool CanSpawnAlarm()
        {
            // Besides needing clocks and thresholds left, no spawn happens once three alarm
            // bonuses exist on the board and inside orbs together.
            return HasRemainingAlarms() && HasRemainingStarGoals() && GetAlarmBonusCountOnBoard() < 3;
        }

        public static void OnEnterHome()
        {
            if (!IsEnabled())
                return;

            if (!CanSpawnAlarm())
                return;

            var stars = GetStarCount();
            // Reached thresholds among all but the last three (10 through 70) are consumed without
            // spawning, so entering home can only spawn for 125, 135 or 145. Example: with 130
            // stars, 10–70 are consumed silently and 125 can spawn.
            var untouchedGoals = starGoals.Take(starGoals.Count - 3).Where((g) => g <= stars && !spawnedStarGoals.Contains(g));
            foreach (var goal in untouchedGoals)
            {
                spawnedStarGoals.Add(goal);
            }

            var awardingStarGoals = GetAwardingStarGoals(stars);
            foreach (var starGoal in awardingStarGoals)
            {
                SpawnFor(starGoal);
            }
        }

        public static void OnPurchaseAlarm(string alarmStoreId)
        {
            var alarmClock = GetAlarmClockWithStoreId(alarmStoreId);

            // The reduction is recomputed as 15 per purchase (two purchases give 30), replacing
            // any value set by OnAlarmsMerge.
            purchasedAlarmIds.Add(alarmClock.id);
            totalSleepReduction = purchasedAlarmIds.Count * 15;
            GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());

            if (IsInHome())
            {
                // The board bonus tied to this clock is destroyed, and an Alarm_Bonus_1 item is
                // placed in a free cell.
                var existingBonus = GetInGameAlarmBonusWithId(alarmClock.id);
                if (existingBonus != null)
                {
                    existingBonus.drawnObject.DestroyDrawnObject();
                }

                var prefab = PrefabDB.GetPrefab("Alarm_Bonus_1");
                DrawnObject.CreateInFreeCell(prefab, PrefabDB.GetPrefab("ParticleRoot_EarthImpact"), true, true, false);
            }

            Modal_TimedBonus.Event_PurchaseSuccess(alarmClock);
        }

        private static Component_AlarmBonus GetInGameAlarmBonusWithId(string alarmId)
        {
            foreach (var bonus in GetAlarmBonusesOnBoard())
            {
                if (bonus.alarmClock != null && bonus.alarmClock.id.Equals(alarmId))
                {
                    return bonus;
                }
            }
            return null;
        }

        private static int GetAlarmBonusCountOnBoard()
        {
            return GetAlarmBonusesOnBoard().Count() + GetAlarmBonusesInsideOrbs().Count();
        }

        private static IEnumerable<Component_AlarmBonus> GetAlarmBonusesOnBoard()
        {
            return GameObject.FindObjectsOfType<Component_AlarmBonus>().Where((a) => a.isOnCell);
        }

        public static IEnumerable<DrawnObject> GetAlarmBonusesInsideOrbs()
        {
            // An orb counts only when the first prefab of its custom loot is named Alarm_Bonus_0,
            // the item SpawnFor places.
            return GameObject.FindObjectsOfType<LootOrb>().Select((o) => o.GetComponent<DrawnObject>()).Where((obj) => obj.HasCustomLoot).Where((obj) => obj.CustomLootBundle.GetPrefabAtIndex(0).name.Equals("Alarm_Bonus_0"));
        }

        public static void OnAlarmsMerge()
        {
            // Sets a fixed 50, which stays until the next purchase recomputes the per-purchase
            // total.
            totalSleepReduction = 50;
            GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
        }

        public static int GetSleepReduction()
        {
            return totalSleepReduction;
        }

        private static bool IsInHome()
        {
            return Game.InAHomeArea;
        }

        private static int GetStarCount()
        {
            return Game.Instance.CurrentLevel.Data.GoalsCompleteInAllChains;
        }


        private static void SpawnFor(int starGoal)
        {
            // The threshold is consumed before spawning, and GetAwardingStarGoals excludes
            // consumed ones, so each goal spawns at most one item.
            spawnedStarGoals.Add(starGoal);

            var prefab = PrefabDB.GetPrefab("Alarm_Bonus_0");
            var alarmBonus = DrawnObject.CreateInFreeCell(prefab, PrefabDB.GetPrefab("ParticleRoot_EarthImpact"), true, true, false);

            AudioManager.Instance.PlayAt(AudioManager.Instance.SFX_StarImpact, alarmBonus.Root);
        }
    }
}
