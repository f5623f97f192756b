/*
 * Fills the mastery dialog through one of two Init overloads that both feed SetInfo. One shows the
 * current work capacity; the other shows the capacity before and after a level-up and turns on the
 * level-up header.
 */
using UnityEngine;

/// <summary>
/// Dragon mastery dialog: the mastery level, stars toward the next one and the dragons' work
/// capacity (before and after, on a level-up).
/// </summary>
[RequireComponent(typeof(Component_NGUI_UITransition))]
public class Component_NGUI_ModalMastery : MonoBehaviour
{
	public UILabel m_levelLabel;
	public UILabel m_starsLabel;
	public UILabel m_capacityLabel;
	public GameObject m_levelUpHeader;

	public void Init(int masteryLevel, int starsThisLevel, int starsNeeded, int workCapacity)
	{
		SetInfo(masteryLevel, starsThisLevel, starsNeeded, workCapacity.ToString(), false);
	}

	public void Init(int masteryLevel, int starsThisLevel, int starsNeeded, int previousWorkCapacity, int newWorkCapacity)
	{
		// For example, capacities 4 and 5 show as "4 > 5".
		SetInfo(masteryLevel, starsThisLevel, starsNeeded, previousWorkCapacity + " > " + newWorkCapacity, true);
	}

	public void ClosePressed()
	{
		// RequireComponent keeps the transition present, so closing always goes through its Hide.
		GetComponent<Component_NGUI_UITransition>().Hide();
	}

	private void SetInfo(int masteryLevel, int starsThisLevel, int starsNeeded, string capacity, bool isLevelUp)
	{
		m_levelLabel.text = masteryLevel.ToString();
		m_starsLabel.text = starsThisLevel + "/" + starsNeeded;
		m_capacityLabel.text = capacity;
		m_levelUpHeader.SetActive(isLevelUp);
		Debug.Log("[Modal] Mastery: " + (isLevelUp ? "level up to " : "level ") + masteryLevel + ", stars " + m_starsLabel.text + ", work capacity " + capacity);
	}
}
