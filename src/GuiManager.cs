using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Opens the game's modal dialogs. Each dialog keeps its title, text, buttons and their callbacks
/// and logs "[Dialog] title: text" when it opens. Dialogs queue up: the first open one is showing,
/// and pressing one of its buttons (PressButton) closes it and runs that button's callback.
/// A dialog shown inside a level pauses the level while it is open.
/// </summary>
public class GuiManager : Singleton<GuiManager>
{
    /// <summary>
    /// Height in GUI pixels of the virtual screen the HUD is laid out for.
    /// </summary>
    public const float k_guiScreenHeight = 768f;

    public class ModalDialog
    {
        public string Title;
        public string Text;
        public string[] ButtonLabels;
        public Action[] ButtonCallbacks;
        public Action OnClosed;
        public string TextureName;
        public bool ShowCloseButton;
        public bool CloseOnBackButton;
        public bool IsPurchase;
        public CurrencyID Currency;
        public int Cost;
        public bool IsOpen;
        internal bool OpenedDuringSceneChange;
        internal bool CountedOnWorldMap;

        /// <summary>
        /// Presses the button at the index (0 the first): the dialog closes, then the button's
        /// callback runs.
        /// </summary>
        public void Press(int buttonIndex)
        {
            Action callback = ButtonCallbacks[buttonIndex];
            Debug.Log("[Dialog] " + Title + ": pressed \"" + ButtonLabels[buttonIndex] + "\"");
            Close();
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Closes the dialog with its close (X) button or the back button.
        /// </summary>
        public void Dismiss()
        {
            Debug.Log("[Dialog] " + Title + ": closed");
            Close();
            if (OnClosed != null)
            {
                OnClosed();
            }
        }

        internal void Close()
        {
            if (!IsOpen)
            {
                return;
            }
            IsOpen = false;
            s_dialogs.Remove(this);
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

    /// <summary>
    /// The dialogs open now; the first one is the one showing.
    /// </summary>
    public static IList<ModalDialog> OpenDialogs
    {
        get { return s_dialogs.AsReadOnly(); }
    }

    public static ModalDialog CurrentDialog
    {
        get { return s_dialogs.Count > 0 ? s_dialogs[0] : null; }
    }

    /// <summary>
    /// Presses a button of the dialog showing now.
    /// </summary>
    public static void PressButton(int buttonIndex)
    {
        CurrentDialog.Press(buttonIndex);
    }

    public static ModalDialog ShowModal_1Button(string title, string text, string buttonText = null, bool showCloseButton = true, string textureName = null, Action callback = null)
    {
        ModalDialog dialog = new ModalDialog
        {
            Title = title,
            Text = text,
            ButtonLabels = new string[] { buttonText ?? ScriptLocalization.Script.Button_Okay },
            ButtonCallbacks = new Action[] { callback },
            TextureName = textureName,
            ShowCloseButton = showCloseButton,
            CloseOnBackButton = true,
        };
        return Open(dialog);
    }

    public static ModalDialog ShowModal_1Button(string title, string text, string buttonText, bool showCloseButton, Action callback)
    {
        return ShowModal_1Button(title, text, buttonText, showCloseButton, null, callback);
    }

    public static ModalDialog ShowModal_2Button(string title, string text, string button1Text, string button2Text, Action button1Callback, Action button2Callback, Action closeCallback = null, bool closeOnBackButton = false)
    {
        ModalDialog dialog = new ModalDialog
        {
            Title = title,
            Text = text,
            ButtonLabels = new string[] { button1Text, button2Text },
            ButtonCallbacks = new Action[] { button1Callback, button2Callback },
            OnClosed = closeCallback,
            ShowCloseButton = closeCallback != null,
            CloseOnBackButton = closeOnBackButton,
        };
        return Open(dialog);
    }

    /// <summary>
    /// Asks to confirm a purchase: the first button shows the price and runs confirmCallback, the
    /// second cancels. The callbacks do the charging.
    /// </summary>
    public static ModalDialog ShowModal_PurchaseConfirmation(string title, string text, CurrencyID currency, int cost, bool showCloseButton, Action confirmCallback, Action cancelCallback, string textureName = null, bool closeOnBackButton = false)
    {
        ModalDialog dialog = new ModalDialog
        {
            Title = title,
            Text = text,
            ButtonLabels = new string[] { cost + " " + currency, ScriptLocalization.Script.Button_Cancel },
            ButtonCallbacks = new Action[] { confirmCallback, cancelCallback },
            OnClosed = cancelCallback,
            TextureName = textureName,
            ShowCloseButton = showCloseButton,
            CloseOnBackButton = closeOnBackButton,
            IsPurchase = true,
            Currency = currency,
            Cost = cost,
        };
        return Open(dialog);
    }

    static ModalDialog Open(ModalDialog dialog)
    {
        dialog.IsOpen = true;
        dialog.OpenedDuringSceneChange = Game.IsChangingScenes;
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

    /// <summary>
    /// Reports a problem the game detected (logged as an error).
    /// </summary>
    public static void ErrorMessage(string message)
    {
        Debug.LogError("[Error] " + message);
    }

    /// <summary>
    /// Converts a length in HUD (GUI) pixels into screen pixels.
    /// </summary>
    public static float GuiPixelsToScreenPixels(float guiPixels)
    {
        return guiPixels * Screen.height / k_guiScreenHeight;
    }

    /// <summary>
    /// World position under a HUD element. HUD positions are GUI pixels from the screen centre.
    /// </summary>
    public static Vector3 GetWorldPositionOfGUI(GameObject guiObject)
    {
        Vector3 guiPosition = guiObject.transform.position;
        Vector3 screenPosition = new Vector3(
            Screen.width * 0.5f + GuiPixelsToScreenPixels(guiPosition.x),
            Screen.height * 0.5f + GuiPixelsToScreenPixels(guiPosition.y),
            0f);
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPosition);
        world.z = 0f;
        return world;
    }

    /// <summary>
    /// The dialogs of the scene that was left go with it; those opened while the new scene loaded
    /// stay.
    /// </summary>
    public void SceneChangeCleanup()
    {
        foreach (ModalDialog dialog in s_dialogs.ToArray())
        {
            if (!dialog.OpenedDuringSceneChange)
            {
                dialog.IsOpen = false;
                s_dialogs.Remove(dialog);
            }
        }
        foreach (ModalDialog dialog in s_dialogs)
        {
            dialog.OpenedDuringSceneChange = false;
        }
    }
}
