using System;

/// <summary>
/// The player's settings: child mode, play options, scroll lock, battery/performance (as a float,
/// see Modal_Battery) and which notification prompts were shown.
/// </summary>
[Serializable]
public class SaveData_Settings
{
	/// <summary>
	/// DB key of the backend's "force update" flag for the live app version.
	/// </summary>
	public const string k_key_AppVersionForceUpdate = "AppVersionForceUpdate";

	public bool m_childModeOn;
	public bool m_tapConfirmOn;
	public bool m_tutorialOn = true;
	public bool m_campAutonomyOn = true;
	public bool m_campAllowChainReactions = true;
	public bool m_scrollLock = true;
	public float m_performance = 1f;
	public bool m_notificationPromptShown_1;
	public bool m_notificationPromptShown_2;

	public static SaveData_Settings GetSaveDataObject()
	{
		return new SaveData_Settings
		{
			m_childModeOn = Game.ChildModeOn,
			m_tapConfirmOn = Game.TapConfirmSettingOn,
			m_tutorialOn = Game.TutorialOn,
			m_campAutonomyOn = Game.CampAutonomyOn,
			m_campAllowChainReactions = Game.CampAllowChainReactions,
			m_scrollLock = Game.Instance.ScrollLock_SavedState,
			m_performance = Modal_Battery.GetPerformanceAsFloat(),
			m_notificationPromptShown_1 = Game.Instance.NotificationPermissionPromptShown_1,
			m_notificationPromptShown_2 = Game.Instance.NotificationPermissionPromptShown_2,
		};
	}

	public void InitSettingsFromSaveData()
	{
		Game.ChildModeOn = m_childModeOn;
		Game.TapConfirmSettingOn = m_tapConfirmOn;
		Game.TutorialOn = m_tutorialOn;
		Game.CampAutonomyOn = m_campAutonomyOn;
		Game.CampAllowChainReactions = m_campAllowChainReactions;
		Game.Instance.ScrollLock_SavedState = m_scrollLock;
		Game.Instance.NotificationPermissionPromptShown_1 = m_notificationPromptShown_1;
		Game.Instance.NotificationPermissionPromptShown_2 = m_notificationPromptShown_2;
		Modal_Battery.InitPerformanceWithFloat(m_performance);
		Modal_Battery.SetApplicationFrameRate();
	}
}
