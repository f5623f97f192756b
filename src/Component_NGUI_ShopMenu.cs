using UnityEngine;

/// <summary>
/// The level's shop and egg shop menus. The counts are the new items each one offers, shown as
/// pips on the shop button.
/// </summary>
public class Component_NGUI_ShopMenu : MonoBehaviour
{
	public static int ShopCount = 0;
	public static int EggShopCount = 0;

	/// <summary>
	/// Removes every item from the shop grid.
	/// </summary>
	public static void ClearGrid()
	{
		UIGrid grid = Singleton<InLevel_UIEventHandler>.Instance.ShopMenu_Grid;
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
		}
		grid.Reposition();
	}

	public static void SceneChangeCleanup()
	{
		ShopCount = 0;
		EggShopCount = 0;
	}
}
