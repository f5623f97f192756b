using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// Dialog shown when the cloud holds a save from another device: load it, or keep this device's.
/// </summary>
public class Modal_CloudSaveFound : MonoBehaviour
{
	public UILabel m_dateLabel;

	private GGCloudSaveMismatch m_mismatch;

	public void Show(GGCloudSaveMismatch mismatch)
	{
		m_mismatch = mismatch;
		m_dateLabel.text = mismatch.cloudSaveTime.ToString("u");
		gameObject.SetActive(true);
		Debug.Log("[Modal] CloudSaveFound: cloud save from " + m_dateLabel.text);
	}

	public void UseCloudSavePressed()
	{
		gameObject.SetActive(false);
		Game.Instance.CloudSaveManager.UseCloudSave(m_mismatch);
	}

	/// <summary>
	/// Keeping this device's save goes through the upload choice dialog first.
	/// </summary>
	public void KeepLocalSavePressed()
	{
		gameObject.SetActive(false);
		Singleton<WorldMap_UIEventHandler>.Instance.ShowCloudSaveUploadChoiceDialog(m_mismatch);
	}
}
