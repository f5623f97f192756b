using System.Linq;
using UnityEngine;

/// <summary>
/// The gem shop. s_menu is the open menu's object, or null when none exists in this scene.
/// </summary>
public class Component_NGUI_PremiumCurrencyMenu : MonoBehaviour
{
	public static GameObject s_menu = null;

	public UIGrid m_grid;

	private void Awake()
	{
		s_menu = gameObject;
	}

	public static void SceneChangeCleanup()
	{
		s_menu = null;
	}

	/// <summary>
	/// Opens the gem shop, made under the HUD's PremiumMenu_Menu on its first opening in a scene
	/// with a purchase button per gems or daily pass pack.
	/// </summary>
	public static void Show()
	{
		if (s_menu == null)
		{
			GameObject parent = Game.InWorld ? Singleton<WorldMap_UIEventHandler>.Instance.PremiumMenu_Menu : Singleton<InLevel_UIEventHandler>.Instance.PremiumMenu_Menu;
			UIGrid grid = NGUITools.AddChild(parent, PrefabDB.GetPrefab("NGUI_PremiumCurrencyMenu")).GetComponent<Component_NGUI_PremiumCurrencyMenu>().m_grid;
			foreach (PremiumCurrencyPackDefinition pack in PremiumCurrencyPackDefinition.Definitions.Where(p => p.Kind != "TimedEventOffer"))
			{
				GameObject button = NGUITools.AddChild(grid.gameObject, PrefabDB.GetPrefab("NGUI_PremiumPurchaseButton"));
				button.name = pack.ProductID;
				button.GetComponent<Component_NGUI_PremiumPurchaseButton>().m_definition = pack;
			}
			grid.Reposition();
		}
		s_menu.SetActive(true);
		Debug.Log("[Modal] PremiumCurrencyMenu: " + string.Join(", ", s_menu.GetComponentsInChildren<Component_NGUI_PremiumPurchaseButton>().Select(b => b.name + " " + b.m_definition.LocalizedCost)));
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
