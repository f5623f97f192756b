using UnityEngine;

/// <summary>
/// Two-state button: shows its on or off look.
/// </summary>
public class ToggleButton : MonoBehaviour
{
	public GameObject m_onObj;
	public GameObject m_offObj;

	public bool isOn = false;

	public void Turn(bool on)
	{
		isOn = on;
		m_onObj.SetActive(on);
		m_offObj.SetActive(!on);
	}
}
