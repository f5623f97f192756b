using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shop with one tab per menu (timed, build, shop, eggs); each tab shows a pip of its new
/// items.
/// </summary>
public class Component_NGUI_UberShop : MonoBehaviour
{
	public UILabel m_timedShopPip;
	public UILabel m_buildShopPip;
	public UILabel m_shopPip;
	public UILabel m_eggShopPip;

	public void Show()
	{
		Fill();
		gameObject.SetActive(true);
		Debug.Log("[Modal] UberShop: timed " + Component_NGUI_TimedShopMenu.TimedShopCount + ", build " + Component_NGUI_BuildMenu.BuildShopCount
			+ ", shop " + Component_NGUI_ShopMenu.ShopCount + ", eggs " + Component_NGUI_ShopMenu.EggShopCount);
	}

	public void RefreshAllPips()
	{
		SetPip(m_timedShopPip, Component_NGUI_TimedShopMenu.TimedShopCount);
		SetPip(m_buildShopPip, Component_NGUI_BuildMenu.BuildShopCount);
		SetPip(m_shopPip, Component_NGUI_ShopMenu.ShopCount);
		SetPip(m_eggShopPip, Component_NGUI_ShopMenu.EggShopCount);
	}

	/// <summary>
	/// Fills each tab's grid from its table, the timed tab with the items picked for the session
	/// while they are offered; each tab's count is its items not seen yet.
	/// </summary>
	public void Fill()
	{
		InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
		List<TimedShopMenu_ItemDefinition> timed = Component_NGUI_TimedShopMenu.smartTimedShopIds;
		if (timed.Count == 0)
		{
			timed.AddRange(TimedShopMenu_ItemDefinition.Definitions);
		}
		Component_NGUI_ShopMenu.ShopCount = Fill(hud.ShopMenu_Grid, ShopMenu_ItemDefinition.Definitions.Where(d => !d.Egg));
		Component_NGUI_ShopMenu.EggShopCount = Fill(hud.EggMenu_Grid, ShopMenu_ItemDefinition.Definitions.Where(d => d.Egg));
		Component_NGUI_BuildMenu.BuildShopCount = Fill(hud.BuildMenu_Grid, BuildMenu_ItemDefinition.Definitions);
		Component_NGUI_TimedShopMenu.TimedShopCount = Fill(hud.TimedShopMenu_Grid, timed.Where(ShopSaveManager.IsTimedShopItemOffered));
		hud.RefreshUberShop();
	}

	/// <summary>
	/// A tab's press: the items of its grid count as seen from then on, so its pip drops.
	/// </summary>
	public void TabPressed(UIGrid i_grid)
	{
		foreach (Component_NGUI_ShopMenu item in i_grid.GetComponentsInChildren<Component_NGUI_ShopMenu>())
		{
			ShopSaveManager.SetShopItemSeen(item.m_definition.Object);
		}
		Fill();
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}

	private int Fill(UIGrid grid, IEnumerable<ShopMenu_ItemDefinition> items)
	{
		Component_NGUI_ShopMenu.ClearGrid(grid);
		foreach (ShopMenu_ItemDefinition item in items)
		{
			GameObject child = NGUITools.AddChild(grid.gameObject, PrefabDB.GetPrefab("NGUI_ShopMenu_Item"));
			child.name = item.Object;
			child.GetComponent<Component_NGUI_ShopMenu>().m_definition = item;
		}
		grid.Reposition();
		Debug.Log("[Shop] " + grid.name + ": " + string.Join(", ", items.Select(i => i.Object + " " + i.Cost + " " + i.Currency)));
		return items.Count(i => !ShopSaveManager.IsShopItemSeen(i.Object));
	}

	private void SetPip(UILabel pip, int count)
	{
		pip.text = count.ToString();
		pip.gameObject.SetActive(count > 0);
	}
}
