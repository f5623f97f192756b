using UnityEngine;

/// <summary>
/// Victory screen of a challenge level with its reward; collecting sends the reward home to the
/// camp and lets the level's end flow go on.
/// </summary>
public class Component_NGUI_ChallengeVictory : MonoBehaviour
{
	public UILabel m_rewardLabel;

	private string m_rewardPrefabName;

	public void Init(string rewardPrefabName)
	{
		m_rewardPrefabName = rewardPrefabName;
		m_rewardLabel.text = MatchObjectDefinition.Definitions[rewardPrefabName].Name;
		Debug.Log("[Modal] ChallengeVictory: reward " + m_rewardLabel.text);
	}

	public void OnCollectPressed()
	{
		SaveLoad.AddItemToSavedBringHomeRewards(m_rewardPrefabName);
		gameObject.SetActive(false);
		Game.Instance.CurrentLevel.BringHomeMenuDone();
	}
}
