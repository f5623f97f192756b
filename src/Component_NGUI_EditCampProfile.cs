/*
 * Edits the player's camp name and picks one profile picture from a row of picture components.
 * Init fills the name field, maps each picture key to its component and highlights the current
 * one. Picture clicks come back through OnProfilePicChanged, which moves the highlight and stores
 * the choice. Saving trims the name and rejects profane text with a modal. It then records the old
 * name and sends name and picture to the friend service, whose success handler shows a
 * confirmation that closes the panel.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Component_NGUI_EditCampProfile : MonoBehaviour
{
	public UIInput CampNameInput;
	public Component_NGUI_CampProfilePic[] ProfilePics;
	public GameObject ChangeLaterReminder;

	/// <summary>
	/// Lets the highlight be moved by key without searching the components; keys must be distinct,
	/// since Dictionary.Add throws on a duplicate.
	/// </summary>
	private Dictionary<string, Component_NGUI_CampProfilePic> urlToPictureDictionary;
	private string _pictureUrl;
	private string _campNameBeforeSave;

	public void Init(string campName, List<string> pictureOptions, string pictureUrl, bool isFirstShowing)
	{
		CampNameInput.defaultText = campName;
		CampNameInput.value = campName;
		CampNameInput.characterLimit = 30;
		if (string.IsNullOrEmpty(campName))
		{
			CampNameInput.defaultText = I2.Loc.ScriptLocalization.Script.Setting_Edit_Profile_Default_Name;
			CampNameInput.value = I2.Loc.ScriptLocalization.Script.Setting_Edit_Profile_Default_Name;
		}
		
		urlToPictureDictionary = new Dictionary<string, Component_NGUI_CampProfilePic>();
		if (pictureOptions == null)
		{
			pictureOptions = new List<string>();
			// With no list given, the keys Profile_picture_1 through Profile_picture_10 are used;
			// i + 1 makes the names start at 1.
			for (int i = 0; i < 10; i++)
			{
				pictureOptions.Add(string.Format("Profile_picture_{0}", i + 1));
			}
		}

		// Option i is bound to component i, so the list must be no longer than ProfilePics.
		for (int i = 0; i < pictureOptions.Count; i++)
		{
			urlToPictureDictionary.Add(pictureOptions[i], ProfilePics[i]);
			ProfilePics[i].Init(pictureOptions[i], OnProfilePicChanged);
			ProfilePics[i].SetIsActive(false);
		}
		
		// Fall back to first picture if pictureUrl is not in the list
		if (!pictureOptions.Contains(pictureUrl))
		{
			// Needs at least one option; an empty list fails here.
			pictureUrl = pictureOptions[0];
		}

		urlToPictureDictionary[pictureUrl].SetIsActive(true);

		ChangeLaterReminder.SetActive(isFirstShowing);
		// From here on, _pictureUrl is always a key in the map, which OnProfilePicChanged relies
		// on.
		_pictureUrl = pictureUrl;

	}

	public void OnCampNameInputChange()
	{
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_TextEntryCharacter);
	}

	public void OnProfilePicChanged(string pictureUrl)
	{
		// Clicking the already chosen picture changes nothing and plays no sound.
		if (pictureUrl != _pictureUrl)
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_Profile_SelectPortrait);
			urlToPictureDictionary[_pictureUrl].SetIsActive(false);
			
			_pictureUrl = pictureUrl;
			urlToPictureDictionary[_pictureUrl].SetIsActive(true);
		    
		}
	}
	
	public void OnCampProfileSaveClicked()
	{
		// Trimming and dropping the platform newline sequence come before the profanity check, so
		// the checked text is exactly the text that gets saved.
		CampNameInput.value = CampNameInput.value.Trim();
		CampNameInput.value = CampNameInput.value.Replace(System.Environment.NewLine, string.Empty);
		if (ProfanityCheck.IsProfane(CampNameInput.value))
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_Profile_ProfanityFound);
			GuiManager.ShowModal_1Button(I2.Loc.ScriptLocalization.Script.Setting_Edit_Profile_Title, I2.Loc.ScriptLocalization.Script.String_Not_Valid, I2.Loc.ScriptLocalization.Script.Button_Okay, true, null);
			return;
		}
		// Null when there is no user model yet; any non-empty saved name then counts as changed in
		// the success handler.
		_campNameBeforeSave = BrataRen.MergeDragons.GGServices.GetFriendService().GetMyUserModel()?.CampName;
		BrataRen.MergeDragons.GGServices.GetFriendService().SetProfileInfo(CampNameInput.value, _pictureUrl, _setProfileInfoSuccessHandler, _setProfileInfoErrorHandler);
	}

	private void _setProfileInfoSuccessHandler()
	{
		GuiManager.ShowModal_1Button(I2.Loc.ScriptLocalization.Script.Setting_Edit_Profile_Title, string.Format(I2.Loc.ScriptLocalization.Script.Settings_Change_Confirmation, BrataRen.MergeDragons.GGServices.GetFriendService().GetMyUserModel().CampName), I2.Loc.ScriptLocalization.Script.Button_Okay, true, OnExitClicked);
		
		// Compares the saved name with the name held before the save; it is sent to analytics only
		// when they differ.
		bool needToUpdateCampName = !CampNameInput.value.Equals(_campNameBeforeSave);
		if (needToUpdateCampName)
		{
			BrataRen.MergeDragons.GGAnalyticsHelper.SendProfileEvent(CampNameInput.value);
		}
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_Profile_Save);
	}
	
	private void _setProfileInfoErrorHandler()
	{
		GuiManager.ShowModal_1Button(string.Empty, I2.Loc.ScriptLocalization.Script.Friend_Generic_Error, I2.Loc.ScriptLocalization.Script.Button_Okay, true, null);
	}
	
	public void OnExitClicked()
	{
		// Hiding the panel ends the edit; the friend hub button is restored only in a home area.
		gameObject.SetActive(false);
		AudioManager.PlayDialogClosedSound();
		if (Game.InAHomeArea)
		{
			Singleton<InLevel_UIEventHandler>.Instance.FriendHubButton.SetActive(true);
		}
	}
}
