/*
 * Shows whether child mode is on and hands off to the separate child mode toggle modal. The labels
 * are refreshed from Game.ChildModeOn each time the object is enabled. TogglePressed hides this
 * modal before showing the toggle one.
 */
using UnityEngine;
using I2.Loc;

public class Modal_ChildModeEntry : MonoBehaviour
{
	public Component_NGUI_UITransition m_transitioner;
	
	public UILabel m_currentSettingLabel;
	public UILabel m_toggleButtonText;

	public Component_NGUI_UITransition m_childModeToggleTransitioner;

	// ------------------------

	private void OnEnable()
	{
		SetInfo();
	}

	private void SetInfo()
	{
		string on = (Game.ChildModeOn == true ) ? "- " + ScriptLocalization.Script.On + " -" : "- " + ScriptLocalization.Script.Off + " -";
		string message = ScriptLocalization.Script.ChildMode_CurrentSetting;
		m_currentSettingLabel.text = message.Replace( "{0}", on );

		m_toggleButtonText.text = (Game.ChildModeOn == true ) ? ScriptLocalization.Script.Button_Disable : ScriptLocalization.Script.Button_Enable;
	}


	public void TogglePressed()
	{
		m_transitioner.Hide();
		m_childModeToggleTransitioner.Show();
	}

	public void ClosePressed()
	{
		m_transitioner.Hide();
	}
}
