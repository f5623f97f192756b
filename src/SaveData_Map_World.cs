/*
 * Serializable world map data: a camera snapshot and a level id string.
 */
using System;

[Serializable]
public class SaveData_Map_World
{
	public SaveData_Camera m_cameraData;
	public string m_mostRecentLevelID = string.Empty;
}
