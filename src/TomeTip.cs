using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tome tips (tutorial dialogs), read from the _Data_TomeTips table: title, text, and the
/// level after whose first win the world map shows the tip. TipsShownBefore is the player's
/// tutorial progress (saved through SaveData_Tutorial).
/// </summary>
public class TomeTip
{
    public const string k_table = "_Data_TomeTips";

    public static Dictionary<string, TomeTip> Tips = new Dictionary<string, TomeTip>();
    public static List<string> TipsShownBefore = new List<string>();

    public string ID;
    public string Title;
    public string Text;
    /// <summary>
    /// The level whose first win shows this tip on the world map; empty when none.
    /// </summary>
    public string m_showInWorldMapAfterLevel;

    /// <summary>
    /// Reads the whole table in one call: loadState stays AllDataLoaded and progressDelta 1.
    /// </summary>
    public static void LoadTips(ref DataLoadStateID loadState, ref float progressDelta)
    {
        Tips = new Dictionary<string, TomeTip>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            TomeTip tip = new TomeTip();
            tip.ID = table.GetString(i, "ID");
            tip.Title = table.GetString(i, "Title");
            tip.Text = table.GetString(i, "Text");
            tip.m_showInWorldMapAfterLevel = table.GetString(i, "ShowInWorldMapAfterLevel");
            Tips[tip.ID] = tip;
        }
        loadState = DataLoadStateID.AllDataLoaded;
        progressDelta = 1f;
        Debug.Log("[TomeTip] " + Tips.Count + " tips");
    }

    public static void InitFromSaveData(SaveData_Tutorial data)
    {
        TipsShownBefore = new List<string>(data.m_tipsShownBefore);
    }

    public static SaveData_Tutorial GetSaveDataObject()
    {
        SaveData_Tutorial data = new SaveData_Tutorial();
        data.m_tipsShownBefore = new List<string>(TipsShownBefore);
        return data;
    }

    public static void ResetAllProgress()
    {
        TipsShownBefore = new List<string>();
    }

    /// <summary>
    /// Shows the tip in the tome tip dialog of the HUD on screen (world map or level) and marks it
    /// as shown.
    /// </summary>
    public static void ShowDialog(string tipID)
    {
        TomeTip tip = Tips[tipID];
        if (!TipsShownBefore.Contains(tipID))
        {
            TipsShownBefore.Add(tipID);
        }
        Debug.Log("[TomeTip] " + tip.ID + ": " + tip.Title + " - " + tip.Text);

        if (Singleton<WorldMap_UIEventHandler>.Exists)
        {
            Singleton<WorldMap_UIEventHandler>.Instance.TomeTipWindowComponent.Show(tip);
        }
        else if (Singleton<InLevel_UIEventHandler>.Exists)
        {
            Singleton<InLevel_UIEventHandler>.Instance.TomeTipWindowComponent.Show(tip);
        }
    }

    /// <summary>
    /// Shows a game tip the first time only.
    /// </summary>
    public static void ShowGameTip(GameTipTypeID tipType)
    {
        string tipID = tipType.ToString();
        if (!TipsShownBefore.Contains(tipID))
        {
            ShowDialog(tipID);
        }
    }
}
