using System;
using UnityEngine;

/// <summary>
/// Challenge level dialog offering extra time for gems; the caller supplies what buying and
/// declining do.
/// </summary>
public class Component_NGUI_ModalBuyTime : MonoBehaviour
{
	public UILabel m_costLabel;
	public UILabel m_timeLabel;

	private Action m_onPurchased;
	private Action m_onCancelled;

	public void Init(Action onPurchased, Action onCancelled)
	{
		m_onPurchased = onPurchased;
		m_onCancelled = onCancelled;
	}

	public void SetBuyTimeData(int cost, int secondsAwarded)
	{
		m_costLabel.text = cost.ToString();
		m_timeLabel.text = "+" + secondsAwarded + "s";
		Debug.Log("[Modal] BuyTime: +" + secondsAwarded + "s for " + cost + " gems");
	}

	public void OnBuyPressed()
	{
		gameObject.SetActive(false);
		if (m_onPurchased != null)
		{
			m_onPurchased();
		}
	}

	public void OnCancelPressed()
	{
		gameObject.SetActive(false);
		if (m_onCancelled != null)
		{
			m_onCancelled();
		}
	}
}
