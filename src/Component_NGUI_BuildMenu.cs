using UnityEngine;

/// <summary>
/// The level's build menu. BuildShopCount is the new items it offers, shown as a pip on the shop
/// button.
/// </summary>
public class Component_NGUI_BuildMenu : MonoBehaviour
{
	public static int BuildShopCount = 0;

	public static void SceneChangeCleanup()
	{
		BuildShopCount = 0;
	}
}
