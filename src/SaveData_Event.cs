using System;

/// <summary>
/// The player's data for one live event or competition (m_eventType "" or "competition").
/// m_eventEndTime is in unix seconds; m_timeOfLastFreeGacha is a UTC file time.
/// </summary>
[Serializable]
public class SaveData_Event
{
	public string m_eventId = string.Empty;
	public string m_eventType = string.Empty;
	public string m_levelId = string.Empty;
	public int m_eventCurrency;
	public long m_eventEndTime;
	public string[] m_rewardIds = new string[0];
	public int[] m_rewardTierSegments = new int[0];
	public bool m_teaserShown;
	public bool m_startPromoShown;
	public bool m_levelStarted;
	public bool m_entered;
	public bool m_eventOverPopupShown;
	public bool m_doubleItemsPopupShown;
	public long m_timeOfLastFreeGacha;
}
