using UnityEngine;

/// <summary>
/// Cloud save settings dialog: whether cloud saving is ready, and a button to save now.
/// </summary>
public class Modal_CloudSaveSettings : MonoBehaviour
{
	public UILabel m_statusLabel;

	public void Show()
	{
		bool ready = Game.Instance.CloudSaveManager != null && Game.Instance.CloudSaveManager.isReady;
		m_statusLabel.text = ready ? "Cloud save on" : "Cloud save unavailable";
		gameObject.SetActive(true);
		Debug.Log("[Modal] CloudSaveSettings: " + m_statusLabel.text);
	}

	public void SaveNowPressed()
	{
		BrataRen.MergeDragons.GGSaveLoad.CloudSavePending((uploaded) =>
		{
			Debug.Log("[Modal] CloudSaveSettings: " + (uploaded ? "saved to the cloud" : "not saved"));
		});
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
