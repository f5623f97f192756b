using System.Collections.Generic;
using UnityEngine;

/// <summary>The path the back button walks back along (a stack of world map and level steps).</summary>
public class AndroidBackPathItem
{
    public readonly string LevelID;

    public bool IsWorldMap
    {
        get { return LevelID == null; }
    }

    static readonly Stack<AndroidBackPathItem> s_path = new Stack<AndroidBackPathItem>();

    AndroidBackPathItem(string levelID)
    {
        LevelID = levelID;
    }

    public static void AddLevel(string levelID)
    {
        s_path.Push(new AndroidBackPathItem(levelID));
    }

    public static void AddWorldMap()
    {
        s_path.Push(new AndroidBackPathItem(null));
    }

    /// <summary>Starts the path afresh: in a level the way back is the world map.</summary>
    public static void ResetAndInitStack()
    {
        s_path.Clear();
        if (Game.InLevelOrHome)
        {
            AddWorldMap();
        }
    }

    public static void AndroidBackButtonPressed()
    {
        // An open menu with its own back handling (dragon book, discoveries) takes the press.
        if (Game.NumAndroidBackButtonHandlersShowing > 0)
        {
            return;
        }

        // The press is used up here, so a simulated press is not seen again next frame.
        ConsoleCommands.TEST_SimulateAndroidBackButtonPress = false;

        if (Game.IsChangingScenes)
        {
            return;
        }

        // An open dialog takes the press first: it closes if it allows it, else the press is
        // ignored.
        GuiManager.ModalDialog dialog = GuiManager.CurrentDialog;
        if (dialog != null)
        {
            if (dialog.CloseOnBackButton)
            {
                dialog.Dismiss();
            }
            return;
        }

        // On the world map a world map step leads nowhere (left there by a level that ended).
        while (s_path.Count > 0 && s_path.Peek().IsWorldMap && Game.InWorld)
        {
            s_path.Pop();
        }
        if (s_path.Count == 0)
        {
            if (Game.InLevelOrHome)
            {
                Game.Instance.Request_LoadWorldMap();
            }
            else
            {
                Game.Instance.Quit();
            }
            return;
        }

        AndroidBackPathItem item = s_path.Pop();
        Debug.Log("[Back] to " + (item.IsWorldMap ? "world map" : item.LevelID));
        if (item.IsWorldMap)
        {
            Game.Instance.Request_LoadWorldMap();
        }
        else
        {
            WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(item.LevelID, false);
        }
    }
}
