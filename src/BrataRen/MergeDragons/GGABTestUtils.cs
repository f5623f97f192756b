/*
 * Copies A/B test variant settings into two stores: the key-value database returned by
 * GGServices.GetDB and the shared context section "mdsettingsctx".
 * PersistAndLoadToContextABTestConfigOnRegisterSuccess walks the registered test's variant
 * dictionary. It maps each known variant name to an "sttg/..." storage key, parses the value as a
 * bool or int, and writes the result to both stores under that key.
 * ReadPersistedABTestConfigToContext reads those database keys back and republishes them to the
 * context under the same names, using defaults for keys that were never written. Both methods
 * force "sttg/peppeenabled" to false in both stores.
 */
namespace BrataRen.MergeDragons {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Security.Cryptography;

	/// <summary>
	/// GG ABTest 機能に関する便利機能を提供する。
	/// </summary>
	public static class GGABTestUtils {
		/// <summary>
		/// Class-wide log writer that both methods use to log their start and their completion.
		/// </summary>
		private static Framework.Logger.LogWriter logger = Framework.Logger.GGLogger.GetLogWriter (typeof(GGABTestUtils), false);

		/// <summary>
		/// ABテストの設定をAppContextおよび永続化層に反映する。
		/// </summary>
		public static void PersistAndLoadToContextABTestConfigOnRegisterSuccess() {
            logger.Info("Persisting ABTest configuration on Register success and loading it to Context.");
            // The database handle is fetched once and reused for every write in the loop below.
            var db = GGServices.GetDB();

			// If no test is registered, nothing is written to either store, not even the
			// peppeenabled flag. Only the two log lines appear.
			if (GGServices.GetABTestService().GetRegisteredTest () != null) {
				var configDict = GGServices.GetABTestService().GetRegisteredTest ().VariandDataAsDict;
				// A null or empty variant dictionary also writes nothing, so any values persisted
				// earlier stay in the database unchanged.
				if (configDict != null && configDict.Count > 0) {
					foreach (KeyValuePair<string, object> entry in configDict) {
                        // Entries with a null or empty key are skipped entirely, including the
                        // peppeenabled write that follows the switch.
                        if (!string.IsNullOrEmpty(entry.Key)) {
                            // Keys are matched exactly and case-sensitively. A key with no
                            // matching case writes nothing of its own, but it still triggers the
                            // peppeenabled write after the switch.
                            switch(entry.Key) {
                                case "sp_enabled":
                                    // Each feature switch is parsed from the value's text form
                                    // with bool.TryParse, so "True", "false" and " true " are
                                    // accepted and any other text, or none, stores false in the
                                    // database and the context.
                                    bool e1 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e1);
                                    db.SetBool("sttg/starterpackenabled", e1);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/starterpackenabled", e1);
                                    break;
                                case "pl_enabled":
                                    bool e2 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e2);
                                    db.SetBool("sttg/premiumlandenabled", e2);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumlandenabled", e2);
                                    break;
                                case "ln_enabled":
                                    bool e3 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e3);
                                    db.SetBool("sttg/localnotifenabled", e3);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/localnotifenabled", e3);
                                    break;
                                case "rv_enabled":
                                    bool e4 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e4);
                                    db.SetBool("sttg/rewardedenabled", e4);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/rewardedenabled", e4);
                                    break;
                                case "chalice_data":
                                    // The raw value goes to ChaliceTestManager unparsed. The
                                    // context then receives whatever GetChaliceData returns
                                    // afterwards, not the raw value. This branch writes no
                                    // database key itself, yet the read method republishes chalice
                                    // data only when "sttg/chalicedata" exists in the database.
                                    ChaliceTestManager.SetChaliceData(entry.Value);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/chalicedata", ChaliceTestManager.GetChaliceData());
                                    break;
                                case "abonus_enabled":
                                    bool e5 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e5);
                                    db.SetBool("sttg/alarmbonusenabled", e5);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/alarmbonusenabled", e5);
                                    break;
                                case "retention_chests_enabled":
                                    bool e6 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e6);
                                    db.SetBool("sttg/retentionchestsenabled", e6);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/retentionchestsenabled", e6);
                                    break;
                                case "dq_enabled":
                                    bool e7 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e7);
                                    db.SetBool("sttg/questenabled", e7);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/questenabled", e7);
                                    break;
                                case "timed_bundle_chests_enabled":
                                    bool e8 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e8);
                                    db.SetBool("sttg/timedchestbundlesenabled", e8);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/timedchestbundlesenabled", e8);
                                    break;
                                case "premium_timed_bundle_chests_state":
                                    // Integer state keys use int.TryParse, which leaves 0 on
                                    // failure. "2" stores 2, while "2.5", "abc" or a null value
                                    // store 0. This matches the 0 default that
                                    // ReadPersistedABTestConfigToContext uses for the same keys.
                                    int sdts1 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sdts1);
                                    db.SetInt("sttg/premiumtimedbundlecheststate", sdts1);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumtimedbundlecheststate", sdts1);
                                    break;
                                case "challenge_levels_enabled":
                                    bool e9 = false;
                                    bool.TryParse(entry.Value?.ToString(), out e9);
                                    db.SetBool("sttg/challengelevelsenabled", e9);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/challengelevelsenabled", e9);
                                    break;
                                case "premium_land_2_state":
                                    int sd1 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sd1);
                                    db.SetInt("sttg/premiumland2state", sd1);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumland2state", sd1);
                                    break;
                                case "premium_shop_2_state": 
                                    int sd2 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sd2);
                                    db.SetInt("sttg/premiumshop2state", sd2);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumshop2state", sd2);
                                    break;
                                case "challenge_version_2":
                                    int sd3 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sd3);
                                    db.SetInt("sttg/challengeversion2", sd3);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/challengeversion2", sd3);
                                    break;
                                case "dragon_sleeping_variant":
                                    int sd4 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sd4);
                                    db.SetInt("sttg/dragonsleepingversion", sd4);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/dragonsleepingversion", sd4);
                                    break;
                                case "local_chest_merge_variant":
                                    int sd5 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sd5);
                                    db.SetInt("sttg/lockedchestmerge", sd5);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/lockedchestmerge", sd5);
                                    break;
                                case "purple_star_drop_rate":
                                    int sd6 = 0;
                                    int.TryParse(entry.Value?.ToString(), out sd6);
                                    db.SetInt("sttg/purplestardroprate", sd6);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/purplestardroprate", sd6);
                                    break;
                                case "initial_gem_amount":
                                    // Unlike the other integer keys, this one is written only when
                                    // parsing succeeds. "50" stores 50, but "abc" or null writes
                                    // nothing and leaves any earlier database value in place. The
                                    // read method treats -1 as "not set", so a variant value of
                                    // "-1" is stored yet never republished on a later read.
                                    int initialGemAmount = -1; // invalid
                                    if (entry.Value != null && int.TryParse(entry.Value.ToString(), out initialGemAmount))
                                    {
                                        db.SetInt("sttg/initialgemamount", initialGemAmount);
                                        Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/initialgemamount", initialGemAmount);
                                    }
                                    break;
                                case "remote_bundles_enabled":
                                    bool isRemoteEnabled = false;
                                    bool.TryParse(entry.Value?.ToString(), out isRemoteEnabled);
                                    // This key has no "sttg/" prefix in either store.
                                    // ReadPersistedABTestConfigToContext does not read it back, so
                                    // the context gets this value only from this method.
                                    db.SetBool("remote_bundles_enabled", isRemoteEnabled);
                                    Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "remote_bundles_enabled", isRemoteEnabled);
                                    break;
                            }
                            // This runs once per entry with a non-empty key, whether or not the
                            // switch matched. The same false value is therefore rewritten
                            // repeatedly; one such entry is enough to set it.
                            db.SetBool("sttg/peppeenabled", false);
                            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/peppeenabled", false);
                        }
					}
				}
			}
            // Logged on every return path, including when no test was registered and nothing was
            // stored.
            logger.Info("Persisting ABTest configuration on Register success and loading it to Context completed.");
         }

        /// <summary>
        /// Reads the persisted AB test configuration to context.
        /// </summary>
        public static void ReadPersistedABTestConfigToContext()
        {
            logger.Info("Reading persisted ABTest configuration to Context.");

            // Every value below comes from the database alone. Keys never persisted fall back to
            // the defaults passed to GetBool or GetInt.
            var db = GGServices.GetDB();

            // The false default matches the value stored when bool.TryParse fails in the persist
            // method. The context therefore cannot tell a missing key from an unparsable or false
            // variant value.
            bool spEnabled = db.GetBool("sttg/starterpackenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/starterpackenabled", spEnabled);

            bool plEnabled = db.GetBool("sttg/premiumlandenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumlandenabled", plEnabled);

            bool lnEnabled = db.GetBool("sttg/localnotifenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/localnotifenabled", lnEnabled);

            bool rvEnabled = db.GetBool("sttg/rewardedenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/rewardedenabled", rvEnabled);

            bool aBonusEnabled = db.GetBool("sttg/alarmbonusenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/alarmbonusenabled", aBonusEnabled);

            bool retEnabled = db.GetBool("sttg/retentionchestsenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/retentionchestsenabled", retEnabled);

            bool dqEnabled = db.GetBool("sttg/questenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/questenabled", dqEnabled);

            bool timedBundlesEnabled = db.GetBool("sttg/timedchestbundlesenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/timedchestbundlesenabled", timedBundlesEnabled);

            // The integer keys default to 0, the same value the persist method stores when
            // int.TryParse fails. A stored 0 and a missing key look identical to readers of the
            // context.
            int premiumTimedBundlesCheckPopupState = db.GetInt("sttg/premiumtimedbundlecheststate", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumtimedbundlecheststate", premiumTimedBundlesCheckPopupState);

            bool challengeLevelsEnabled = db.GetBool("sttg/challengelevelsenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/challengelevelsenabled", challengeLevelsEnabled);

            int premiumLand2Enabled = db.GetInt("sttg/premiumland2state", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumland2state", premiumLand2Enabled);

            int premiumShop2Enabled = db.GetInt("sttg/premiumshop2state", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/premiumshop2state", premiumShop2Enabled);

            int challengeVersion2Enabled = db.GetInt("sttg/challengeversion2", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/challengeversion2", challengeVersion2Enabled);

            int dragonVersion = db.GetInt("sttg/dragonsleepingversion", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/dragonsleepingversion", dragonVersion);

            int lockedMergeVersion = db.GetInt("sttg/lockedchestmerge", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/lockedchestmerge", lockedMergeVersion);
            
            int purpleStarDropRate = db.GetInt("sttg/purplestardroprate", 0);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/purplestardroprate", purpleStarDropRate);
            
            // Despite the method's reading role, this step writes the database as well as the
            // context, forcing the flag to false the same way the persist method does.
            db.SetBool("sttg/peppeenabled", false);
            Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/peppeenabled", false);

            // Only the existence of the database key is checked here. The value published comes
            // from ChaliceTestManager.GetChaliceData, not from a database read in this method.
            if (db.HasKey("sttg/chalicedata"))
            {
                Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/chalicedata", ChaliceTestManager.GetChaliceData());
            }

             // -1 is the sentinel for "never persisted". When it is returned, the context gets no
             // initial gem entry at all, so any value already in the context for that key is left
             // as it is.
             int initialGemAmount = db.GetInt("sttg/initialgemamount", -1);
            if (initialGemAmount != -1)
            {
                Framework.Context.Context.GetInstance().PutData("mdsettingsctx", "sttg/initialgemamount", initialGemAmount);
            }
            

            // Logged after every key above has been republished; no step in this method returns
            // early.
            logger.Info("Reading persisted ABTest configuration to Context completed.");
        }
     }
}
