using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// Confirms replacing the cloud save with this device's save.
/// </summary>
public class Modal_CloudSaveUploadChoice : MonoBehaviour
{
	private GGCloudSaveMismatch m_mismatch;

	public void Show(GGCloudSaveMismatch mismatch)
	{
		m_mismatch = mismatch;
		gameObject.SetActive(true);
		Debug.Log("[Modal] CloudSaveUploadChoice: replace the cloud save from " + mismatch.cloudSaveTime.ToString("u") + "?");
	}

	public void UploadPressed()
	{
		gameObject.SetActive(false);
		Game.Instance.CloudSaveManager.KeepLocalSave(m_mismatch);
	}

	/// <summary>
	/// Going back reopens the choice between the two saves.
	/// </summary>
	public void BackPressed()
	{
		gameObject.SetActive(false);
		Singleton<WorldMap_UIEventHandler>.Instance.ShowCloudSaveFoundDialog(m_mismatch);
	}
}
