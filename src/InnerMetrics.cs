using System;
using UnityEngine;

/// <summary>
/// Counts the player's sessions (each load of the saved game) and when they were.
/// </summary>
public static class InnerMetrics
{
	private static SaveData_InnerMetrics s_data = new SaveData_InnerMetrics();

	/// <summary>
	/// i_data is null on a first run.
	/// </summary>
	public static void Init(SaveData_InnerMetrics i_data)
	{
		long now = DateTime.UtcNow.Ticks;
		s_data = i_data ?? new SaveData_InnerMetrics { m_firstSessionTime = now };
		s_data.m_sessionCount++;
		Debug.Log("[InnerMetrics] Session " + s_data.m_sessionCount + ", first on " + new DateTime(s_data.m_firstSessionTime).ToString("u"));
	}

	public static SaveData_InnerMetrics GetSaveDataObject()
	{
		return s_data;
	}
}
