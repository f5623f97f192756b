using System.Collections.Generic;
using UnityEngine;

/// <summary>Tome tips (tutorial dialogs) from _Data_TomeTips; TipsShownBefore is saved in SaveData_Tutorial.</summary>
public class TomeTip
{
    public static Dictionary<string, TomeTip> Tips = new Dictionary<string, TomeTip>();
    public static List<string> TipsShownBefore = new List<string>();

    public string ID;
    public string Title;
    public string Text;
    /// <summary>The level whose first win shows the tip on the world map, or empty.</summary>
    public string m_showInWorldMapAfterLevel;

    /// <summary>Reads the whole table in one call.</summary>
    public static void LoadTips(ref DataLoadStateID loadState, ref float progressDelta)
    {
        Tips = new Dictionary<string, TomeTip>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_TomeTips");
        for (int i = 0; i < table.NumRows; i++)
        {
            TomeTip tip = new TomeTip() { ID = table.GetString(i, "ID"), Title = table.GetString(i, "Title"), Text = table.GetString(i, "Text"), m_showInWorldMapAfterLevel = table.GetString(i, "ShowInWorldMapAfterLevel") };
            Tips[tip.ID] = tip;
        }
        Debug.Log("[TomeTip] " + Tips.Count + " tips");
    }

    public static void InitFromSaveData(SaveData_Tutorial data)
    {
        TipsShownBefore = new List<string>(data.m_tipsShownBefore);
    }

    public static SaveData_Tutorial GetSaveDataObject()
    {
        return new SaveData_Tutorial() { m_tipsShownBefore = new List<string>(TipsShownBefore) };
    }

    public static void ResetAllProgress()
    {
        TipsShownBefore = new List<string>();
    }

    /// <summary>Shows the tip in the tome tip dialog of the HUD on screen and marks it shown.</summary>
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

    /// <summary>Shows a game tip the first time only.</summary>
    public static void ShowGameTip(GameTipTypeID tipType)
    {
        if (!TipsShownBefore.Contains(tipType.ToString()))
        {
            ShowDialog(tipType.ToString());
        }
    }
}
