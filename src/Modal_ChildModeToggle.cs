/*
 * Asks for a random four-digit code, shown spelled out in localized words, before flipping
 * Game.ChildModeOn. Each enable sets the texts for the current mode and makes a new code. A
 * matching entry hides the modal and switches the mode, while a wrong one makes a fresh code and
 * clears the input.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class Modal_ChildModeToggle : MonoBehaviour
{
	/// <summary>
	/// Localized word for each digit, built once on first enable and shared by every instance, so
	/// the words come from the language active at that time.
	/// </summary>
	static private Dictionary<int, string> Digits = null;

	public Component_NGUI_UITransition m_transitioner;

	public UILabel m_headerLabel;
	public UILabel m_bodyLabel;
	public UILabel m_codeLabel;
	public UIInput m_input;

	/// <summary>
	/// Digits of the current code, replaced on every enable and after each wrong entry.
	/// </summary>
	private string m_code = "-1";

	// ---------------
	private void OnEnable()
	{
		if( Digits == null )
		{
			InitDigits();
		}

		SetInfo();
	}

	private void InitDigits()
	{
		Digits = new Dictionary<int, string>() {
			{ 1, ScriptLocalization.Script.Number_1 },
			{ 2, ScriptLocalization.Script.Number_2 },
			{ 3, ScriptLocalization.Script.Number_3 },
			{ 4, ScriptLocalization.Script.Number_4 },
			{ 5, ScriptLocalization.Script.Number_5 },
			{ 6, ScriptLocalization.Script.Number_6 },
			{ 7, ScriptLocalization.Script.Number_7 },
			{ 8, ScriptLocalization.Script.Number_8 },
			{ 9, ScriptLocalization.Script.Number_9 },
			{ 0, ScriptLocalization.Script.Number_0 }
		};
	}

	private void SetInfo()
	{
		m_bodyLabel.text = (Game.ChildModeOn == true) ? ScriptLocalization.Script.Dialog_ChildMode_Directions_Disable : ScriptLocalization.Script.Dialog_ChildMode_Directions_Enable;
		m_headerLabel.text = ( Game.ChildModeOn == true ) ? ScriptLocalization.Script.ChildMode_Disable : ScriptLocalization.Script.ChildMode_Enable;

		GenerateNewCode();
	}


	// -----------------
	private void GenerateNewCode()
	{
		int one = Globals.RandomInt( 0, Digits.Count-1 );
		int two = Globals.RandomInt( 0, Digits.Count-1 );
		int three = Globals.RandomInt( 0, Digits.Count-1 );
		int four = Globals.RandomInt( 0, Digits.Count-1 );

		// Digits 4, 0, 7 and 2 give m_code "4072", while the label shows their four words
		// separated by spaces.
		m_code = one.ToString() + two.ToString() + three.ToString() + four.ToString();
		m_codeLabel.text = Digits[one] + " " + Digits[two] + " " + Digits[three] + " " +  Digits[four];
	}

	public void TryEnterValidCode()
	{
		// Read from the input's label text. Removing the spaces lets "4 0 7 2" match "4072".
		string input = m_input.label.text;

		// trim the spaces out
		input = input.Replace(" ", string.Empty);

		if( input == m_code )
		{
			ValidCodeEntered();
		}
		else
		{
			InvalidCodeEntered();
		}
	}

	private void ValidCodeEntered()
	{
		m_transitioner.Hide();

		// The mode is flipped from its current value, so one valid-code path both enables and
		// disables child mode.
		if( Game.ChildModeOn == true )
		{
			DisableChildMode();
		}
		else
		{
			EnableChildMode();
		}
	}

	private void DisableChildMode()
	{
		Game.ChildModeOn = false;
		Singleton<Component_NGUI_PremiumPurchaseButton>.Instance.UpdateStatusForCurrentChildMode();
		GuiManager.ShowModal_1Button( ScriptLocalization.Script.Dialog_DisableChildMode_Title, ScriptLocalization.Script.Dialog_DisableChildMode_Body );
		Track.SettingChanged( "Child Mode", false );
		
		// Play sound
		Singleton<AudioManager>.Instance.Play( Singleton<AudioManager>.Instance.SFX_OptionToggleOff, 1.0f );
	}

	private void EnableChildMode()
	{
		Game.ChildModeOn = true;
		Singleton<Component_NGUI_PremiumPurchaseButton>.Instance.UpdateStatusForCurrentChildMode();
		GuiManager.ShowModal_1Button( ScriptLocalization.Script.Dialog_EnableChildMode_Title, ScriptLocalization.Script.Dialog_EnableChildMode_Body );
		Track.SettingChanged( "Child Mode", true );
		
		// Play sound
		Singleton<AudioManager>.Instance.Play( Singleton<AudioManager>.Instance.SFX_OptionToggleOn, 1.0f );
	}

	private void InvalidCodeEntered()
	{
		GenerateNewCode();
		m_input.value = string.Empty;
		// The header is left as it was, and only the body switches to the incorrect-code message.
		m_bodyLabel.text = ScriptLocalization.Script.ChildMode_IncorrectCode;
	}

	public void ClosePressed()
	{
		m_transitioner.Hide();
	}
}
