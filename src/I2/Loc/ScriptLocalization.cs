/*
 * Looks up localized text by term in a two-column table, which is loaded into a dictionary on
 * first use. Each known term is exposed as a property that calls the lookup on every read. After
 * the first load, reads are dictionary lookups only. A missing term returns null rather than the
 * term, so callers such as the one-button dialog's Okay fallback get a null label.
 */
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc;

/// <summary>Localized texts from the terms table Resources/Localization_English (Term, English); null for an unknown term.</summary>
public static class ScriptLocalization
{
    /// <summary>
    /// Null until the first Get; from then on it holds every row's Term mapped to its English
    /// column and is not rebuilt.
    /// </summary>
    private static Dictionary<string, string> s_terms;

    public static string Get(string term)
    {
        // Lazy loading means the table is read on the first lookup, whatever term that is, not at
        // startup; the frame that first asks for text pays the load.
        if (s_terms == null)
        {
            // The dictionary is assigned before it is filled, so if reading the table throws
            // partway, later calls find a partial dictionary and do not reload.
            s_terms = new Dictionary<string, string>();
            // The table name is fixed, so only the English column is ever loaded.
            ExcelTextDatabase table = new ExcelTextDatabase("Localization_English");
            for (int i = 0; i < table.NumRows; i++)
            {
                // Indexer assignment lets a duplicate term overwrite the earlier one: the last row
                // with that term wins, where Add would throw.
                s_terms[table.GetString(i, "Term")] = table.GetString(i, "English");
            }
        }
        // Filled by TryGetValue and read only when the lookup succeeds.
        string text;
        // A null term is checked first because Dictionary.TryGetValue throws ArgumentNullException
        // on a null key.
        if (term != null && s_terms.TryGetValue(term, out text))
        {
            return text;
        }
        // Null and empty terms return null silently; only a non-empty unknown term logs a warning,
        // once per call, so a missing term read every frame warns every frame.
        if (!string.IsNullOrEmpty(term))
        {
            Debug.LogWarning("[Localization] Missing term: " + term);
        }
        return null;
    }

    public static class Script
    {
        /// <summary>
        /// Each property runs Get again on every read and caches nothing beyond the shared table,
        /// so reading one in Update costs a dictionary lookup per frame; a missing row makes it
        /// null and logs a warning.
        /// </summary>
        public static string Android_BackExitConfirm_Body => Get("Android_BackExitConfirm_Body");
        public static string Android_BackExitConfirm_Header => Get("Android_BackExitConfirm_Header");
        public static string Button_Awesome => Get("Button_Awesome");
        /// <summary>
        /// Used as the cancel label of purchase confirmations.
        /// </summary>
        public static string Button_Cancel => Get("Button_Cancel");
        public static string Button_Disable => Get("Button_Disable");
        public static string Button_Enable => Get("Button_Enable");
        public static string Button_Exit => Get("Button_Exit");
        /// <summary>
        /// ShowModal_1Button reads this when no button text is given, so a missing Button_Okay row
        /// leaves that button without a label.
        /// </summary>
        public static string Button_Okay => Get("Button_Okay");
        public static string Button_OkayExclaim => Get("Button_OkayExclaim");
        public static string Button_Sweet => Get("Button_Sweet");
        public static string Celebration_CampUnlocked_Header => Get("Celebration_CampUnlocked_Header");
        public static string Celebration_KalaUnlocked_Bullets => Get("Celebration_KalaUnlocked_Bullets");
        public static string Celebration_KalaUnlocked_Header => Get("Celebration_KalaUnlocked_Header");
        public static string Celebration_QuestsUnlocked_Bullets => Get("Celebration_QuestsUnlocked_Bullets");
        public static string Celebration_QuestsUnlocked_Header => Get("Celebration_QuestsUnlocked_Header");
        public static string Celebration_RewardsUnlocked_Bullets => Get("Celebration_RewardsUnlocked_Bullets");
        public static string Celebration_RewardsUnlocked_Header => Get("Celebration_RewardsUnlocked_Header");
        public static string ChildMode_CurrentSetting => Get("ChildMode_CurrentSetting");
        public static string ChildMode_Disable => Get("ChildMode_Disable");
        public static string ChildMode_Enable => Get("ChildMode_Enable");
        public static string ChildMode_IncorrectCode => Get("ChildMode_IncorrectCode");
        public static string Competition_Dec_2017_Name => Get("Competition_Dec_2017_Name");
        public static string Dialog_CampButtonFail_Body => Get("Dialog_CampButtonFail_Body");
        public static string Dialog_CampButtonFail_Title => Get("Dialog_CampButtonFail_Title");
        public static string Dialog_CampStarTally_Body => Get("Dialog_CampStarTally_Body");
        public static string Dialog_ChildMode_Directions_Disable => Get("Dialog_ChildMode_Directions_Disable");
        public static string Dialog_ChildMode_Directions_Enable => Get("Dialog_ChildMode_Directions_Enable");
        public static string Dialog_ConfirmPurchase_Body => Get("Dialog_ConfirmPurchase_Body");
        public static string Dialog_ConfirmPurchase_Header => Get("Dialog_ConfirmPurchase_Header");
        public static string Dialog_DisableChildMode_Body => Get("Dialog_DisableChildMode_Body");
        public static string Dialog_DisableChildMode_Title => Get("Dialog_DisableChildMode_Title");
        public static string Dialog_EnableChildMode_Body => Get("Dialog_EnableChildMode_Body");
        public static string Dialog_EnableChildMode_Title => Get("Dialog_EnableChildMode_Title");
        public static string Dialog_LevelStarsEarned_Body => Get("Dialog_LevelStarsEarned_Body");
        public static string Dialog_LevelStarsEarned_Title => Get("Dialog_LevelStarsEarned_Title");
        public static string Dialog_LevelUpdated_Body => Get("Dialog_LevelUpdated_Body");
        public static string Dialog_LevelUpdated_Title => Get("Dialog_LevelUpdated_Title");
        public static string Dialog_PreRate_Body => Get("Dialog_PreRate_Body");
        public static string Dialog_PreRate_Lots => Get("Dialog_PreRate_Lots");
        public static string Dialog_PreRate_Meh => Get("Dialog_PreRate_Meh");
        public static string Dialog_PreRate_Title => Get("Dialog_PreRate_Title");
        public static string Dialog_Purchase_Fail_Title => Get("Dialog_Purchase_Fail_Title");
        public static string Dialog_SendFeedback_Body => Get("Dialog_SendFeedback_Body");
        public static string Dialog_SendFeedback_Title => Get("Dialog_SendFeedback_Title");
        public static string Dialog_Update_NewVersion_Button => Get("Dialog_Update_NewVersion_Button");
        public static string Dialog_Update_NewVersion_GoogleStore => Get("Dialog_Update_NewVersion_GoogleStore");
        public static string Dialog_Update_NewVersion_Text => Get("Dialog_Update_NewVersion_Text");
        public static string Dialog_Update_NewVersion_Title => Get("Dialog_Update_NewVersion_Title");
        public static string Event_Camp_Side_Button_Before => Get("Event_Camp_Side_Button_Before");
        public static string Event_Event_Over_Popup_Desc => Get("Event_Event_Over_Popup_Desc");
        public static string Event_Gacha_Free_In => Get("Event_Gacha_Free_In");
        public static string Event_Gacha_Free_Label => Get("Event_Gacha_Free_Label");
        public static string Event_Offline_Popup_Desc => Get("Event_Offline_Popup_Desc");
        public static string Event_Title => Get("Event_Title");
        public static string Friend_Email_Body => Get("Friend_Email_Body");
        public static string Friend_Email_Subject => Get("Friend_Email_Subject");
        public static string Friend_Generic_Error => Get("Friend_Generic_Error");
        public static string Friend_List_Refresh => Get("Friend_List_Refresh");
        public static string Friend_Social_Dragon_Come_Back => Get("Friend_Social_Dragon_Come_Back");
        public static string Friend_Social_Dragon_Desc => Get("Friend_Social_Dragon_Desc");
        public static string Friend_Social_Dragon_Obtained => Get("Friend_Social_Dragon_Obtained");
        public static string Friend_Social_Dragon_Title => Get("Friend_Social_Dragon_Title");
        public static string Info_ObjectDiscovered => Get("Info_ObjectDiscovered");
        public static string Level_MultiWinRewardGotten_Body => Get("Level_MultiWinRewardGotten_Body");
        public static string Level_MultiWinRewardGotten_Title => Get("Level_MultiWinRewardGotten_Title");
        public static string Load_EnteringCamp => Get("Load_EnteringCamp");
        public static string Load_EnteringLevel => Get("Load_EnteringLevel");
        public static string Load_FlyingToWorldMap => Get("Load_FlyingToWorldMap");
        public static string Notifications_AskPermission_Body_1 => Get("Notifications_AskPermission_Body_1");
        public static string Notifications_AskPermission_Body_2 => Get("Notifications_AskPermission_Body_2");
        public static string Notifications_AskPermission_ButtonNo => Get("Notifications_AskPermission_ButtonNo");
        public static string Notifications_AskPermission_ButtonYes => Get("Notifications_AskPermission_ButtonYes");
        public static string Notifications_AskPermission_Header => Get("Notifications_AskPermission_Header");
        public static string Notifications_Ask_Confirmed_Body => Get("Notifications_Ask_Confirmed_Body");
        public static string Notifications_Ask_Confirmed_Header => Get("Notifications_Ask_Confirmed_Header");
        public static string Notifications_Ask_Denied_Body => Get("Notifications_Ask_Denied_Body");
        public static string Notifications_Ask_Denied_Header => Get("Notifications_Ask_Denied_Header");
        /// <summary>
        /// The Number terms follow their suffix from 0 to 9, so digit d can also be read with
        /// Get("Number_" + d).
        /// </summary>
        public static string Number_0 => Get("Number_0");
        public static string Number_1 => Get("Number_1");
        public static string Number_2 => Get("Number_2");
        public static string Number_3 => Get("Number_3");
        public static string Number_4 => Get("Number_4");
        public static string Number_5 => Get("Number_5");
        public static string Number_6 => Get("Number_6");
        public static string Number_7 => Get("Number_7");
        public static string Number_8 => Get("Number_8");
        public static string Number_9 => Get("Number_9");
        public static string Off => Get("Off");
        public static string On => Get("On");
        public static string Setting_Edit_Profile_Default_Name => Get("Setting_Edit_Profile_Default_Name");
        public static string Setting_Edit_Profile_Title => Get("Setting_Edit_Profile_Title");
        public static string Settings_Change_Confirmation => Get("Settings_Change_Confirmation");
        public static string Smart_Timed_Shop_Quantity_Left => Get("Smart_Timed_Shop_Quantity_Left");
        public static string String_Not_Valid => Get("String_Not_Valid");
        public static string SuccessExclamation => Get("SuccessExclamation");
        public static string Time_Day_Plural => Get("Time_Day_Plural");
        public static string Time_Hour_Plural => Get("Time_Hour_Plural");
        public static string Time_Hour_Unit => Get("Time_Hour_Unit");
        public static string Time_Minute_Plural => Get("Time_Minute_Plural");
        public static string Time_Minute_Unit => Get("Time_Minute_Unit");
        public static string Time_Second_Plural => Get("Time_Second_Plural");
        public static string Time_Second_Unit => Get("Time_Second_Unit");
        public static string ToSaveKala => Get("ToSaveKala");
        public static string ToUnlockCampV2 => Get("ToUnlockCampV2");
        public static string ToUnlockLevelQuests => Get("ToUnlockLevelQuests");
        public static string ToUnlockRewards => Get("ToUnlockRewards");
    }
}
