using UnityEngine;

/// <summary>
/// In-level options dialog: leave the level for the world map, or reset it (off in event levels).
/// </summary>
public class Component_NGUI_ModalLevelOptions : MonoBehaviour
{
	public GameObject m_resetButton;

	public void SetResetButtonEnabled(bool enabled)
	{
		m_resetButton.SetActive(enabled);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		Debug.Log("[Modal] LevelOptions: reset " + (m_resetButton.activeSelf ? "enabled" : "disabled"));
	}

	public void ExitLevelPressed()
	{
		gameObject.SetActive(false);
		Singleton<InLevel_UIEventHandler>.Instance.Event_WorldMapButtonClicked();
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
