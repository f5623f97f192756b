using System;
using UnityEngine;

/// <summary>
/// Event teaser (before the start, no enter button) or entry dialog of an event; the caller
/// supplies what entering and cancelling do.
/// </summary>
public class Modal_EventEntry : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_timeLabel;
	public UISprite m_image;
	public GameObject m_enterButton;

	private Action m_onEnter;
	private Action m_onCancel;

	public void Show(string eventName, bool isTeaser, string timeRemaining, Action enterLevelCallback, Action cancelCallback, string spriteName)
	{
		m_onEnter = enterLevelCallback;
		m_onCancel = cancelCallback;
		m_titleLabel.text = eventName;
		m_timeLabel.text = timeRemaining;
		m_image.spriteName = spriteName;
		m_enterButton.SetActive(!isTeaser);
		gameObject.SetActive(true);
		Debug.Log("[Modal] EventEntry: " + eventName + (isTeaser ? " (teaser) starts in " : " ends in ") + timeRemaining + ", image " + spriteName);
	}

	public void OnEnterPressed()
	{
		gameObject.SetActive(false);
		if (m_onEnter != null)
		{
			m_onEnter();
		}
	}

	public void OnCancelPressed()
	{
		gameObject.SetActive(false);
		if (m_onCancel != null)
		{
			m_onCancel();
		}
	}
}
