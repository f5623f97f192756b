using UnityEngine;

/// <summary>
/// Panel telling what wins the current level: how many of which object to make.
/// </summary>
public class Component_ToWinPanel : MonoBehaviour
{
	public UILabel m_goalLabel;

	public void Show()
	{
		LevelData levelData = Game.Instance.CurrentLevel.Data;
		m_goalLabel.text = levelData.LevelCompletion_PrefabAmount + " x " + levelData.LevelCompletion_PrefabName;
		gameObject.SetActive(true);
		Debug.Log("[HUD] ToWinPanel: " + m_goalLabel.text);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
