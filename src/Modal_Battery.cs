/*
 * Lets the player choose between high and low performance with a toggle, previewing the choice on
 * two fill-bar labels. The static IsHighPerformance holds the stored setting. Okay copies the
 * toggle into it and sets the frame rate, and X puts the toggle back to it. The float helpers
 * convert it for saving and loading.
 */
using UnityEngine;

public class Modal_Battery : MonoBehaviour
{
	static public bool IsHighPerformance = true;
	static public string FillHigh = "||||||||||||";
	static public string FillLow =  "||||||";

	public UILabel Battery_Label;
	public UILabel FPS_Label;
	public Component_NGUI_UITransition m_transitioner;
	public ToggleButton m_performanceToggle;
	
	// ----------------------

	// Use this for initialization
	void Start()
	{
		m_performanceToggle.Turn( Modal_Battery.IsHighPerformance );
		
		SetLabelFills();
	}
	
	public void Event_PerformanceToggled()
	{
		BrataRen.MergeDragons.GGAnalyticsHelper.SendUIEvent("ModalBattery", "Performance");
		
		// Toggling only previews the labels and plays a sound. Nothing is stored until Okay is
		// pressed.
		SetLabelFills();

		if( m_performanceToggle.isOn )
		{
			Singleton<AudioManager>.Instance.Play(
				Singleton<AudioManager>.Instance.SFX_OptionToggleOn, 1.0f );
		}
		else
		{
			Singleton<AudioManager>.Instance.Play(
				Singleton<AudioManager>.Instance.SFX_OptionToggleOff, 1.0f );
		}
	}

	public void Event_OkayPressed()
	{
		BrataRen.MergeDragons.GGAnalyticsHelper.SendUIEvent("ModalBattery", "Okay");
		
		Modal_Battery.IsHighPerformance = m_performanceToggle.isOn;
		SetApplicationFrameRate();

		m_transitioner.Hide();
	}
	
	/// <summary>
	/// Ends up being kind of a cancel - will always set it to whatever UD setting is
	/// </summary>
	public void Event_XPressed()
	{
		BrataRen.MergeDragons.GGAnalyticsHelper.SendUIEvent("ModalBattery", "X");
		
		m_performanceToggle.Turn( Modal_Battery.IsHighPerformance );
		SetLabelFills();

		m_transitioner.Hide();
	}
	
	// Statics
	static public void SetApplicationFrameRate()
	{
		int targetFPS = (Modal_Battery.IsHighPerformance == true) ? 60 : 30;
		
		Debug.Log( "Setting Target FPS to: " + targetFPS );
		
		Application.targetFrameRate = targetFPS;
	}
	
	// -----------------------

	private void SetLabelFills()
	{
		// Toggle on means high performance: the battery label shows the short fill and the FPS
		// label the long one, and toggle off swaps them.
		Battery_Label.text = (m_performanceToggle.isOn) ? FillLow : FillHigh;
		FPS_Label.text = (m_performanceToggle.isOn) ? FillHigh : FillLow;
	}

	static public float GetPerformanceAsFloat()
	{
		if( Modal_Battery.IsHighPerformance == true ) return 1.0f;

		return 0.0f;
	}

	static public void InitPerformanceWithFloat( float performance )
	{
		// Any value from 0.5 up reads as high, so the 1.0 and 0.0 from GetPerformanceAsFloat
		// round-trip. A value of 0.7 would load as high and 0.3 as low.
		if( performance >= 0.5f )
		{
			Modal_Battery.IsHighPerformance = true;
		}
		else
		{
			Modal_Battery.IsHighPerformance = false;
		}
	}
}
