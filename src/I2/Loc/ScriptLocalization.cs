using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// The game's localized texts. Terms are read once, on first use, from the terms table
    /// Resources/Localization_English (columns Term and English). Get returns null for a term the
    /// table does not hold.
    /// </summary>
    public static class ScriptLocalization
    {
        public const string k_termsTable = "Localization_English";

        private static Dictionary<string, string> s_terms;

        public static string Get(string term)
        {
            if (s_terms == null)
            {
                LoadTerms();
            }

            string text;
            if (term != null && s_terms.TryGetValue(term, out text))
            {
                return text;
            }
            if (!string.IsNullOrEmpty(term))
            {
                Debug.LogWarning("[Localization] Missing term: " + term);
            }
            return null;
        }

        private static void LoadTerms()
        {
            s_terms = new Dictionary<string, string>();
            ExcelTextDatabase table = new ExcelTextDatabase(k_termsTable);
            for (int i = 0; i < table.NumRows; i++)
            {
                s_terms[table.GetString(i, "Term")] = table.GetString(i, "English");
            }
        }

        public static class Script
        {
            public static string Android_BackExitConfirm_Body { get { return Get("Android_BackExitConfirm_Body"); } }
            public static string Android_BackExitConfirm_Header { get { return Get("Android_BackExitConfirm_Header"); } }
            public static string Button_Awesome { get { return Get("Button_Awesome"); } }
            public static string Button_Cancel { get { return Get("Button_Cancel"); } }
            public static string Button_Disable { get { return Get("Button_Disable"); } }
            public static string Button_Enable { get { return Get("Button_Enable"); } }
            public static string Button_Exit { get { return Get("Button_Exit"); } }
            public static string Button_Okay { get { return Get("Button_Okay"); } }
            public static string Button_OkayExclaim { get { return Get("Button_OkayExclaim"); } }
            public static string Button_Sweet { get { return Get("Button_Sweet"); } }
            public static string Celebration_CampUnlocked_Header { get { return Get("Celebration_CampUnlocked_Header"); } }
            public static string Celebration_KalaUnlocked_Bullets { get { return Get("Celebration_KalaUnlocked_Bullets"); } }
            public static string Celebration_KalaUnlocked_Header { get { return Get("Celebration_KalaUnlocked_Header"); } }
            public static string Celebration_QuestsUnlocked_Bullets { get { return Get("Celebration_QuestsUnlocked_Bullets"); } }
            public static string Celebration_QuestsUnlocked_Header { get { return Get("Celebration_QuestsUnlocked_Header"); } }
            public static string Celebration_RewardsUnlocked_Bullets { get { return Get("Celebration_RewardsUnlocked_Bullets"); } }
            public static string Celebration_RewardsUnlocked_Header { get { return Get("Celebration_RewardsUnlocked_Header"); } }
            public static string ChildMode_CurrentSetting { get { return Get("ChildMode_CurrentSetting"); } }
            public static string ChildMode_Disable { get { return Get("ChildMode_Disable"); } }
            public static string ChildMode_Enable { get { return Get("ChildMode_Enable"); } }
            public static string ChildMode_IncorrectCode { get { return Get("ChildMode_IncorrectCode"); } }
            public static string Competition_Dec_2017_Name { get { return Get("Competition_Dec_2017_Name"); } }
            public static string Dialog_CampButtonFail_Body { get { return Get("Dialog_CampButtonFail_Body"); } }
            public static string Dialog_CampButtonFail_Title { get { return Get("Dialog_CampButtonFail_Title"); } }
            public static string Dialog_CampStarTally_Body { get { return Get("Dialog_CampStarTally_Body"); } }
            public static string Dialog_ChildMode_Directions_Disable { get { return Get("Dialog_ChildMode_Directions_Disable"); } }
            public static string Dialog_ChildMode_Directions_Enable { get { return Get("Dialog_ChildMode_Directions_Enable"); } }
            public static string Dialog_ConfirmPurchase_Body { get { return Get("Dialog_ConfirmPurchase_Body"); } }
            public static string Dialog_ConfirmPurchase_Header { get { return Get("Dialog_ConfirmPurchase_Header"); } }
            public static string Dialog_DisableChildMode_Body { get { return Get("Dialog_DisableChildMode_Body"); } }
            public static string Dialog_DisableChildMode_Title { get { return Get("Dialog_DisableChildMode_Title"); } }
            public static string Dialog_EnableChildMode_Body { get { return Get("Dialog_EnableChildMode_Body"); } }
            public static string Dialog_EnableChildMode_Title { get { return Get("Dialog_EnableChildMode_Title"); } }
            public static string Dialog_LevelStarsEarned_Body { get { return Get("Dialog_LevelStarsEarned_Body"); } }
            public static string Dialog_LevelStarsEarned_Title { get { return Get("Dialog_LevelStarsEarned_Title"); } }
            public static string Dialog_LevelUpdated_Body { get { return Get("Dialog_LevelUpdated_Body"); } }
            public static string Dialog_LevelUpdated_Title { get { return Get("Dialog_LevelUpdated_Title"); } }
            public static string Dialog_PreRate_Body { get { return Get("Dialog_PreRate_Body"); } }
            public static string Dialog_PreRate_Lots { get { return Get("Dialog_PreRate_Lots"); } }
            public static string Dialog_PreRate_Meh { get { return Get("Dialog_PreRate_Meh"); } }
            public static string Dialog_PreRate_Title { get { return Get("Dialog_PreRate_Title"); } }
            public static string Dialog_Purchase_Fail_Title { get { return Get("Dialog_Purchase_Fail_Title"); } }
            public static string Dialog_SendFeedback_Body { get { return Get("Dialog_SendFeedback_Body"); } }
            public static string Dialog_SendFeedback_Title { get { return Get("Dialog_SendFeedback_Title"); } }
            public static string Dialog_Update_NewVersion_Button { get { return Get("Dialog_Update_NewVersion_Button"); } }
            public static string Dialog_Update_NewVersion_GoogleStore { get { return Get("Dialog_Update_NewVersion_GoogleStore"); } }
            public static string Dialog_Update_NewVersion_Text { get { return Get("Dialog_Update_NewVersion_Text"); } }
            public static string Dialog_Update_NewVersion_Title { get { return Get("Dialog_Update_NewVersion_Title"); } }
            public static string Event_Camp_Side_Button_Before { get { return Get("Event_Camp_Side_Button_Before"); } }
            public static string Event_Event_Over_Popup_Desc { get { return Get("Event_Event_Over_Popup_Desc"); } }
            public static string Event_Gacha_Free_In { get { return Get("Event_Gacha_Free_In"); } }
            public static string Event_Gacha_Free_Label { get { return Get("Event_Gacha_Free_Label"); } }
            public static string Event_Offline_Popup_Desc { get { return Get("Event_Offline_Popup_Desc"); } }
            public static string Event_Title { get { return Get("Event_Title"); } }
            public static string Friend_Email_Body { get { return Get("Friend_Email_Body"); } }
            public static string Friend_Email_Subject { get { return Get("Friend_Email_Subject"); } }
            public static string Friend_Generic_Error { get { return Get("Friend_Generic_Error"); } }
            public static string Friend_List_Refresh { get { return Get("Friend_List_Refresh"); } }
            public static string Friend_Social_Dragon_Come_Back { get { return Get("Friend_Social_Dragon_Come_Back"); } }
            public static string Friend_Social_Dragon_Desc { get { return Get("Friend_Social_Dragon_Desc"); } }
            public static string Friend_Social_Dragon_Obtained { get { return Get("Friend_Social_Dragon_Obtained"); } }
            public static string Friend_Social_Dragon_Title { get { return Get("Friend_Social_Dragon_Title"); } }
            public static string Info_ObjectDiscovered { get { return Get("Info_ObjectDiscovered"); } }
            public static string Level_MultiWinRewardGotten_Body { get { return Get("Level_MultiWinRewardGotten_Body"); } }
            public static string Level_MultiWinRewardGotten_Title { get { return Get("Level_MultiWinRewardGotten_Title"); } }
            public static string Load_EnteringCamp { get { return Get("Load_EnteringCamp"); } }
            public static string Load_EnteringLevel { get { return Get("Load_EnteringLevel"); } }
            public static string Load_FlyingToWorldMap { get { return Get("Load_FlyingToWorldMap"); } }
            public static string Notifications_AskPermission_Body_1 { get { return Get("Notifications_AskPermission_Body_1"); } }
            public static string Notifications_AskPermission_Body_2 { get { return Get("Notifications_AskPermission_Body_2"); } }
            public static string Notifications_AskPermission_ButtonNo { get { return Get("Notifications_AskPermission_ButtonNo"); } }
            public static string Notifications_AskPermission_ButtonYes { get { return Get("Notifications_AskPermission_ButtonYes"); } }
            public static string Notifications_AskPermission_Header { get { return Get("Notifications_AskPermission_Header"); } }
            public static string Notifications_Ask_Confirmed_Body { get { return Get("Notifications_Ask_Confirmed_Body"); } }
            public static string Notifications_Ask_Confirmed_Header { get { return Get("Notifications_Ask_Confirmed_Header"); } }
            public static string Notifications_Ask_Denied_Body { get { return Get("Notifications_Ask_Denied_Body"); } }
            public static string Notifications_Ask_Denied_Header { get { return Get("Notifications_Ask_Denied_Header"); } }
            public static string Number_0 { get { return Get("Number_0"); } }
            public static string Number_1 { get { return Get("Number_1"); } }
            public static string Number_2 { get { return Get("Number_2"); } }
            public static string Number_3 { get { return Get("Number_3"); } }
            public static string Number_4 { get { return Get("Number_4"); } }
            public static string Number_5 { get { return Get("Number_5"); } }
            public static string Number_6 { get { return Get("Number_6"); } }
            public static string Number_7 { get { return Get("Number_7"); } }
            public static string Number_8 { get { return Get("Number_8"); } }
            public static string Number_9 { get { return Get("Number_9"); } }
            public static string Off { get { return Get("Off"); } }
            public static string On { get { return Get("On"); } }
            public static string Setting_Edit_Profile_Default_Name { get { return Get("Setting_Edit_Profile_Default_Name"); } }
            public static string Setting_Edit_Profile_Title { get { return Get("Setting_Edit_Profile_Title"); } }
            public static string Settings_Change_Confirmation { get { return Get("Settings_Change_Confirmation"); } }
            public static string Smart_Timed_Shop_Quantity_Left { get { return Get("Smart_Timed_Shop_Quantity_Left"); } }
            public static string String_Not_Valid { get { return Get("String_Not_Valid"); } }
            public static string SuccessExclamation { get { return Get("SuccessExclamation"); } }
            public static string Time_Day_Plural { get { return Get("Time_Day_Plural"); } }
            public static string Time_Hour_Plural { get { return Get("Time_Hour_Plural"); } }
            public static string Time_Hour_Unit { get { return Get("Time_Hour_Unit"); } }
            public static string Time_Minute_Plural { get { return Get("Time_Minute_Plural"); } }
            public static string Time_Minute_Unit { get { return Get("Time_Minute_Unit"); } }
            public static string Time_Second_Plural { get { return Get("Time_Second_Plural"); } }
            public static string Time_Second_Unit { get { return Get("Time_Second_Unit"); } }
            public static string ToSaveKala { get { return Get("ToSaveKala"); } }
            public static string ToUnlockCampV2 { get { return Get("ToUnlockCampV2"); } }
            public static string ToUnlockLevelQuests { get { return Get("ToUnlockLevelQuests"); } }
            public static string ToUnlockRewards { get { return Get("ToUnlockRewards"); } }
        }
    }
}
