using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// Dialog offering an alarm clock bonus (shorter dragon sleep) at a discount for a limited time.
/// </summary>
public class Modal_TimedBonus : MonoBehaviour
{
	private static Modal_TimedBonus s_showing;

	public UILabel m_discountLabel;
	public UILabel m_timeLabel;

	private GGAlarmClock m_alarmClock;

	public void Show(GGAlarmClock alarmClock, float timeRemaining)
	{
		m_alarmClock = alarmClock;
		m_discountLabel.text = alarmClock.discount + "%";
		m_timeLabel.text = GGEventDefinition.FormatTimeSpan(System.TimeSpan.FromSeconds(timeRemaining));
		gameObject.SetActive(true);
		s_showing = this;
		Debug.Log("[Modal] TimedBonus: " + alarmClock.id + ", -" + alarmClock.sleepReduction + " sleep, " + alarmClock.discount + "% off, " + m_timeLabel.text + " left");
	}

	/// <summary>
	/// Buys the offered clock through the store; only a paid purchase gives it.
	/// </summary>
	public void BuyPressed()
	{
		if (Billing.Purchase(m_alarmClock.iapId))
		{
			GGAlarmClockManager.OnPurchaseAlarm(m_alarmClock.iapId);
		}
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
		s_showing = null;
	}

	/// <summary>
	/// The alarm clock was bought: the offer for it closes.
	/// </summary>
	public static void Event_PurchaseSuccess(GGAlarmClock alarmClock)
	{
		Debug.Log("[Modal] TimedBonus: bought " + alarmClock.id);
		if (s_showing != null && s_showing.m_alarmClock == alarmClock)
		{
			s_showing.ClosePressed();
		}
	}
}
