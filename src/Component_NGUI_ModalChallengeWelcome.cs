using UnityEngine;

/// <summary>
/// Welcome dialog of a competition the player has not entered yet, listing its leaderboard
/// rewards; Enter joins the competition and starts its level.
/// </summary>
public class Component_NGUI_ModalChallengeWelcome : MonoBehaviour
{
	public UILabel m_rewardsLabel;

	public void Init(string[] leaderboardRewards)
	{
		m_rewardsLabel.text = string.Join(", ", leaderboardRewards);
		gameObject.SetActive(true);
		Debug.Log("[Modal] ChallengeWelcome: rewards " + m_rewardsLabel.text);
	}

	public void EnterPressed()
	{
		gameObject.SetActive(false);
		Singleton<BrataRen.MergeDragons.GGEventManager>.Instance.EnterCompetition();
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
