using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After a pick-and-choose level is won, the player picks objects of the level to bring home to
/// the camp; the picks are saved as the level's rewards.
/// </summary>
public class Component_NGUI_BringHomeMenu : MonoBehaviour
{
	private static List<DrawnObject> s_selected = new List<DrawnObject>();

	/// <summary>On an item of the menu's grid: the level's object it picks.</summary>
	public DrawnObject m_drawnObject;

	/// <summary>
	/// Opens the menu with one grid item per object of the won level.
	/// </summary>
	public static void TriggerBringHomeMenu()
	{
		s_selected.Clear();
		UIGrid grid = Singleton<InLevel_UIEventHandler>.Instance.BringHomeMenu_Grid;
		foreach (DrawnObject drawnObject in Singleton<Board>.Instance.GetAllObjects())
		{
			GameObject item = new GameObject(drawnObject.m_prefabName);
			item.transform.SetParent(grid.transform);
			item.AddComponent<Component_NGUI_BringHomeMenu>().m_drawnObject = drawnObject;
		}
		grid.Reposition();
		Singleton<InLevel_UIEventHandler>.Instance.BringHomeMenu_Container.gameObject.SetActive(true);
		UpdateSelectedCount();
		Debug.Log("[Modal] BringHomeMenu: choose what to bring home");
	}

	/// <summary>
	/// A tap on an object in the menu picks it, or drops it when already picked.
	/// </summary>
	public static void ToggleSelected(DrawnObject drawnObject)
	{
		if (!s_selected.Remove(drawnObject))
		{
			s_selected.Add(drawnObject);
		}
		UpdateSelectedCount();
	}

	// NGUI's press on a grid item.
	private void OnClick()
	{
		ToggleSelected(m_drawnObject);
	}

	/// <summary>
	/// The picked objects' prefab names, or null when nothing is picked.
	/// </summary>
	public static SaveData_BringHome GetSaveDataObject()
	{
		if (s_selected.Count == 0)
		{
			return null;
		}
		SaveData_BringHome data = new SaveData_BringHome();
		foreach (DrawnObject drawnObject in s_selected)
		{
			data.m_drawnObjectsData.Add(drawnObject.m_prefabName);
		}
		return data;
	}

	public static void TrackSelectedPurchases()
	{
		foreach (DrawnObject drawnObject in s_selected)
		{
			BrataRen.MergeDragons.GGAnalyticsHelper.SendUIEvent("BringHomeMenu", "Selected_" + drawnObject.m_prefabName);
		}
	}

	public static void HideMenu()
	{
		Singleton<InLevel_UIEventHandler>.Instance.BringHomeMenu_Container.gameObject.SetActive(false);
	}

	public static void SceneChangeCleanup()
	{
		s_selected.Clear();
	}

	private static void UpdateSelectedCount()
	{
		Singleton<InLevel_UIEventHandler>.Instance.BringHomeMenu_SelectedObjectCount.text = s_selected.Count.ToString();
	}
}
