/*
 * Keeps the open modal dialogs in one static list in opening order and treats the first as the
 * current one. Opening a dialog adds it to the list, raises the world map count when opened there,
 * and adds it to the current level's pausers. Closing by button or dismiss undoes each of these
 * before any callback runs. A scene change drops the old scene's dialogs. HUD positions, laid out
 * for a 768-pixel-high screen, are also converted to world points here.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The modal dialogs: the first open one shows; PressButton closes it and runs that button's
/// callback. A dialog open in a level pauses it.
/// </summary>
public class GuiManager : Singleton<GuiManager>
{
    /// <summary>Height in GUI pixels of the virtual screen the HUD is laid out for.</summary>
    public const float k_guiScreenHeight = 768f;

    public class ModalDialog
    {
        public string Title;
        public string Text;
        public string[] ButtonLabels;
        public Action[] ButtonCallbacks;
        public Action OnClosed;
        public bool CloseOnBackButton;
        /// <summary>
        /// Set when the dialog opens while scenes change or data loads, so SceneChangeCleanup keeps
        /// it through one cleanup.
        /// </summary>
        internal bool OpenedDuringSceneChange;
        /// <summary>
        /// Remembers that Open raised the world map count, so Close lowers the count only for
        /// dialogs that raised it.
        /// </summary>
        internal bool CountedOnWorldMap;

        /// <summary>Presses the button at the index: the dialog closes, then its callback runs.</summary>
        public void Press(int buttonIndex)
        {
            Debug.Log("[Dialog] " + Title + ": pressed \"" + ButtonLabels[buttonIndex] + "\"");
            // Closing first means a callback that opens another dialog adds it to a list this one
            // has already left.
            Close();
            if (ButtonCallbacks[buttonIndex] != null)
            {
                ButtonCallbacks[buttonIndex]();
            }
        }

        /// <summary>Closes the dialog with its X or the back button.</summary>
        public void Dismiss()
        {
            Debug.Log("[Dialog] " + Title + ": closed");
            Close();
            if (OnClosed != null)
            {
                OnClosed();
            }
        }

        void Close()
        {
            s_dialogs.Remove(this);
            // The positive check keeps the counter from going below zero.
            if (CountedOnWorldMap && Game.NumModalsShowingOnWorldMap > 0)
            {
                Game.NumModalsShowingOnWorldMap--;
            }
            if (Game.Instance != null && Game.Instance.CurrentLevel != null)
            {
                Game.Instance.CurrentLevel.ActivePausers.Remove(this);
            }
            AudioManager.PlayDialogClosedSound();
        }
    }

    static readonly List<ModalDialog> s_dialogs = new List<ModalDialog>();

    public static ModalDialog CurrentDialog
    {
        // First in, first shown: with two dialogs open, the earlier one stays current until it
        // closes.
        get { return s_dialogs.Count > 0 ? s_dialogs[0] : null; }
    }

    public static void PressButton(int buttonIndex)
    {
        // With no dialog open, CurrentDialog is null and this call throws.
        CurrentDialog.Press(buttonIndex);
    }

    public static ModalDialog ShowModal_1Button(string title, string text, string buttonText = null, bool showCloseButton = true, string textureName = null, Action callback = null)
    {
        // A null buttonText falls back to the localized Okay term, and these dialogs always close
        // on the back button.
        return Open(new ModalDialog
        {
            Title = title,
            Text = text,
            ButtonLabels = new string[] { buttonText ?? ScriptLocalization.Script.Button_Okay },
            ButtonCallbacks = new Action[] { callback },
            CloseOnBackButton = true,
        });
    }

    public static ModalDialog ShowModal_1Button(string title, string text, string buttonText, bool showCloseButton, Action callback)
    {
        // Overload that lets callers pass a callback without giving a texture name.
        return ShowModal_1Button(title, text, buttonText, showCloseButton, null, callback);
    }

    public static ModalDialog ShowModal_2Button(string title, string text, string button1Text, string button2Text, Action button1Callback, Action button2Callback, Action closeCallback = null, bool closeOnBackButton = false)
    {
        return Open(new ModalDialog
        {
            Title = title,
            Text = text,
            ButtonLabels = new string[] { button1Text, button2Text },
            ButtonCallbacks = new Action[] { button1Callback, button2Callback },
            OnClosed = closeCallback,
            CloseOnBackButton = closeOnBackButton,
        });
    }

    /// <summary>The first button shows the price and confirms, the second cancels; the callbacks charge.</summary>
    public static ModalDialog ShowModal_PurchaseConfirmation(string title, string text, CurrencyID currency, int cost, bool showCloseButton, Action confirmCallback, Action cancelCallback, string textureName = null, bool closeOnBackButton = false)
    {
        // The first label is the cost followed by the currency's enum name. Because cancelCallback
        // is also the close callback, dismissing the dialog cancels the same way as the second
        // button.
        return Open(new ModalDialog
        {
            Title = title,
            Text = text,
            ButtonLabels = new string[] { cost + " " + currency, ScriptLocalization.Script.Button_Cancel },
            ButtonCallbacks = new Action[] { confirmCallback, cancelCallback },
            OnClosed = cancelCallback,
            CloseOnBackButton = closeOnBackButton,
        });
    }

    static ModalDialog Open(ModalDialog dialog)
    {
        dialog.OpenedDuringSceneChange = Game.IsChangingScenes || Game.GameState == GameStateID.InitializingLoad;
        s_dialogs.Add(dialog);
        if (Game.InWorld)
        {
            dialog.CountedOnWorldMap = true;
            Game.NumModalsShowingOnWorldMap++;
        }
        if (Game.Instance != null && Game.Instance.CurrentLevel != null)
        {
            Game.Instance.CurrentLevel.ActivePausers.Add(dialog);
        }
        Debug.Log("[Dialog] " + dialog.Title + ": " + dialog.Text + " [" + string.Join(" | ", dialog.ButtonLabels) + "]");
        return dialog;
    }

    public static void ErrorMessage(string message)
    {
        Debug.LogError("[Error] " + message);
    }

    public static float GuiPixelsToScreenPixels(float guiPixels)
    {
        // Scales by screen height only: on a 1536-pixel-high screen, 100 GUI pixels become 100 ×
        // 1536 / 768 = 200 screen pixels.
        return guiPixels * Screen.height / k_guiScreenHeight;
    }

    /// <summary>The world point under a HUD element (HUD positions are GUI pixels from the screen centre).</summary>
    public static Vector3 GetWorldPositionOfGUI(GameObject guiObject)
    {
        Vector3 gui = guiObject.transform.position;
        // The GUI offset is added to the screen centre, so a HUD element at (0, 0) maps to the
        // world point under the centre of the screen.
        Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f + GuiPixelsToScreenPixels(gui.x), Screen.height * 0.5f + GuiPixelsToScreenPixels(gui.y), 0f));
        // Z is zeroed so the result sits at z 0 whatever depth the camera unprojects to.
        world.z = 0f;
        return world;
    }

    /// <summary>The dialogs of the scene left go with it; those opened while the new one loaded stay.</summary>
    public void SceneChangeCleanup()
    {
        // Iterates a copy because dialogs are removed from the list during the loop.
        foreach (ModalDialog dialog in s_dialogs.ToArray())
        {
            if (!dialog.OpenedDuringSceneChange)
            {
                s_dialogs.Remove(dialog);
            }
            // Clearing the flag on kept dialogs means the next scene change removes them.
            dialog.OpenedDuringSceneChange = false;
        }
    }
}
