using System;

/// <summary>
/// Counters InnerMetrics keeps about the player's sessions; times are UTC DateTime ticks.
/// </summary>
[Serializable]
public class SaveData_InnerMetrics
{
	public int m_sessionCount;
	public long m_firstSessionTime;
}
