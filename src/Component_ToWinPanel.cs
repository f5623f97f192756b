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
		// The object's name from the data; a level without a win object (the camp) has none.
		string winObject = levelData.HasWinCondition ? MatchObjectDefinition.Definitions[levelData.LevelCompletion_PrefabName].Name : string.Empty;
		m_goalLabel.text = levelData.LevelCompletion_PrefabAmount + " x " + winObject;
		gameObject.SetActive(true);
		Debug.Log("[HUD] ToWinPanel: " + m_goalLabel.text);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
