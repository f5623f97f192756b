using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// Save switches and shortcuts over GGSaveLoad.
/// </summary>
public static class SaveLoad
{
	/// <summary>
	/// When set, leaving or pausing a scene saves nothing.
	/// </summary>
	public static bool SAVE_DISABLED = false;

	/// <summary>
	/// Deletes every local save file (the cloud save is left as it is).
	/// </summary>
	public static void DELETE_ALL_SAVES()
	{
		GGSaveLoad.localManager.DeleteAll();
		Debug.Log("[Save] All saves deleted");
	}

	/// <summary>
	/// Queues one object (by prefab name) among the rewards waiting to be brought home to the camp.
	/// </summary>
	public static void AddItemToSavedBringHomeRewards(string i_prefabName)
	{
		SaveData_BringHome data = new SaveData_BringHome();
		data.m_drawnObjectsData.Add(i_prefabName);
		GGSaveLoad.SaveBringHomeData(data);
	}
}
