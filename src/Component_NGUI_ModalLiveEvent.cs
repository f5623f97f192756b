/*
 * Fills the live event dialog's labels from the event data and progress, then shows it with or
 * without a confirm button whose answer goes to callbacks the caller supplies. Init and
 * SetProgress are expected before Show, which reads the rewards and tier they stored for its log
 * line.
 */
using System;
using UnityEngine;
using BrataRen.MergeDragons;
using I2.Loc;

/// <summary>
/// Info dialog of the live event: time left, the reward tiers and the player's progress. Opened
/// for confirmation it enters the event on Okay.
/// </summary>
public class Component_NGUI_ModalLiveEvent : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_timeLabel;
	public UILabel m_progressLabel;
	public UISprite m_progressFill;
	public GameObject m_confirmButton;

	private string[] m_rewardIds;
	private int m_level;
	private Action m_onConfirm;
	private Action m_onCancel;

	public void Init(string eventName, long ticksUntilEnd, string resourceId, string[] rewardIds, int[] tierSegments)
	{
		m_rewardIds = rewardIds;
		m_titleLabel.text = string.Format(ScriptLocalization.Script.Event_Title, eventName);
		// The end time arrives as TimeSpan ticks, 10,000,000 per second.
		m_timeLabel.text = GGEventDefinition.FormatTimeSpan(new TimeSpan(ticksUntilEnd));
	}

	public void SetProgress(int level, int progressInCurrentTier, int pointsInCurrentTier)
	{
		m_level = level;
		m_progressLabel.text = progressInCurrentTier + "/" + pointsInCurrentTier;
		// Example: 30 of 120 points fills a quarter of the bar. A tier worth zero points shows an
		// empty bar instead of dividing by zero.
		m_progressFill.fillAmount = (pointsInCurrentTier > 0) ? Mathf.Clamp01(progressInCurrentTier / (float)pointsInCurrentTier) : 0f;
	}

	public void Show()
	{
		Show(false, null, null);
	}

	public void Show(bool askForConfirmation, Action onConfirm, Action onCancel)
	{
		// Each Show replaces the callbacks, so a plain Show clears those left by an earlier
		// confirmation.
		m_onConfirm = onConfirm;
		m_onCancel = onCancel;
		m_confirmButton.SetActive(askForConfirmation);
		gameObject.SetActive(true);

		string reward = (m_rewardIds != null && m_level < m_rewardIds.Length) ? m_rewardIds[m_level] : string.Empty;
		Debug.Log("[Modal] LiveEvent: " + m_titleLabel.text + ", ends in " + m_timeLabel.text + ", tier " + m_level
			+ " progress " + m_progressLabel.text + " toward " + reward + (askForConfirmation ? " (enter?)" : ""));
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnOkayPressed()
	{
		// Because the dialog hides first, a callback that opens it again leaves it open.
		Hide();
		if (m_onConfirm != null)
		{
			m_onConfirm();
		}
	}

	public void OnCancelPressed()
	{
		Hide();
		if (m_onCancel != null)
		{
			m_onCancel();
		}
	}
}
