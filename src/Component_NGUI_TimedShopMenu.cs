using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's timed shop. smartTimedShopIds holds the items picked for the player this session;
/// TimedShopCount is the new items it offers, shown as a pip on the shop button.
/// </summary>
public class Component_NGUI_TimedShopMenu : MonoBehaviour
{
	public static int TimedShopCount = 0;
	public static List<TimedShopMenu_ItemDefinition> smartTimedShopIds = new List<TimedShopMenu_ItemDefinition>();

	public static void SceneChangeCleanup()
	{
		TimedShopCount = 0;
	}
}
