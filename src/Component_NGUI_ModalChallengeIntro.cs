using UnityEngine;

/// <summary>
/// Intro dialog of a challenge level: its goal and time limit.
/// </summary>
public class Component_NGUI_ModalChallengeIntro : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_timeLabel;

	public void Init(LevelData levelData)
	{
		m_titleLabel.text = levelData.LevelBanner;
		m_timeLabel.text = levelData.GetChallengeV2Data().TimeLimit.ToString();
		Debug.Log("[Modal] ChallengeIntro: " + levelData.LevelID + ", time limit " + m_timeLabel.text);
	}

	public void OnStartPressed()
	{
		gameObject.SetActive(false);
	}
}
