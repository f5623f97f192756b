using UnityEngine;

/// <summary>
/// World map button to the cloud save settings; its look follows whether cloud saving is ready.
/// </summary>
public class HUD_Button_CloudSettings : Singleton<HUD_Button_CloudSettings>
{
	public GameObject m_readyIcon;
	public GameObject m_notReadyIcon;

	public void RefreshVisualState()
	{
		bool ready = Game.Instance.CloudSaveManager != null && Game.Instance.CloudSaveManager.isReady;
		m_readyIcon.SetActive(ready);
		m_notReadyIcon.SetActive(!ready);
		Debug.Log("[HUD] CloudSettings: " + (ready ? "ready" : "not ready"));
	}
}
