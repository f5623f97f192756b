using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// HUD timer of a challenge level: the time left (m:ss).
/// </summary>
public class Component_NGUI_LevelTimer : MonoBehaviour
{
	public UILabel m_timeLeftLabel;

	void Update()
	{
		int seconds = (int)System.Math.Ceiling(Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds);
		m_timeLeftLabel.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
	}
}
