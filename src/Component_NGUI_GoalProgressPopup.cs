using System.Collections;
using UnityEngine;

/// <summary>
/// Popup by a goal button showing the goal's count when it progresses; fades out again.
/// </summary>
public class Component_NGUI_GoalProgressPopup : MonoBehaviour
{
	private const float k_showSeconds = 2.0f;

	public UILabel m_countLabel;
	public GameObject m_completeStamp;

	private IEnumerator m_showing;

	public void Show(string countLabelText, bool complete)
	{
		m_countLabel.text = countLabelText;
		m_completeStamp.SetActive(complete);
		Debug.Log("[HUD] GoalProgress: " + countLabelText + (complete ? " (complete)" : ""));
		// A new show restarts the fade-out wait.
		if (m_showing != null)
		{
			StopCoroutine(m_showing);
		}
		m_showing = ShowForAWhile();
		StartCoroutine(m_showing);
	}

	private IEnumerator ShowForAWhile()
	{
		UIWidget widget = GetComponent<UIWidget>();
		widget.alpha = 1f;
		yield return new WaitForSeconds(k_showSeconds);
		widget.alpha = 0f;
	}
}
