using UnityEngine;

/// <summary>
/// World map panel of the selected level with its play button. CameraScreenOffsetWidthMarker
/// spans the screen width the panel covers, so the camera keeps the level node beside it.
/// </summary>
public class Component_NGUI_LevelInfoPanel : MonoBehaviour
{
	public UIWidget CameraScreenOffsetWidthMarker;
	public UILabel m_titleLabel;
	public UILabel m_energyCostLabel;

	private string m_levelID = string.Empty;

	public void ShowForLevel(string levelID)
	{
		m_levelID = levelID;
		LevelData levelData = LevelDataManager.LevelData[levelID];
		m_titleLabel.text = levelData.LevelBanner;
		m_energyCostLabel.text = levelData.EnergyCost.ToString();
		gameObject.SetActive(true);
		Debug.Log("[UI] LevelInfoPanel: " + levelID + " \"" + levelData.LevelBanner + "\", energy " + levelData.EnergyCost);
	}

	public bool IsShowingFor(string levelID)
	{
		return gameObject.activeSelf && m_levelID == levelID;
	}

	public void PlayLevelButtonClicked()
	{
		WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(m_levelID, true, GetComponent<Component_NGUI_UITransition>(),
			Singleton<WorldMapManager>.Instance.GetLocationForLevelID(m_levelID));
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
