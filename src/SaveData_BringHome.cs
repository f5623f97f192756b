using System;
using System.Collections.Generic;

/// <summary>
/// Rewards waiting to be brought home to the camp, by prefab name.
/// </summary>
[Serializable]
public class SaveData_BringHome
{
	public List<string> m_drawnObjectsData = new List<string>();
}
