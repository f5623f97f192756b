using I2.Loc;
using UnityEngine;

/// <summary>
/// The level's shop and egg shop menus. The counts are the new items each one offers, shown as
/// pips on the shop button. An instance is one item of a shop tab's grid.
/// </summary>
public class Component_NGUI_ShopMenu : MonoBehaviour
{
	public static int ShopCount = 0;
	public static int EggShopCount = 0;

	public ShopMenu_ItemDefinition m_definition;

	/// <summary>
	/// Removes every item from the grid (the shop grid by default).
	/// </summary>
	public static void ClearGrid(UIGrid grid = null)
	{
		grid = grid ?? Singleton<InLevel_UIEventHandler>.Instance.ShopMenu_Grid;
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

	/// <summary>
	/// A press buys the item: with enough of its currency it is made in the camp, charged and
	/// counted bought (nothing when the camp has no free cell); with too little the not-enough
	/// dialog shows.
	/// </summary>
	public void OnClick()
	{
		if (!Currencies.CanAfford(m_definition.Currency, m_definition.Cost))
		{
			if (m_definition.Currency == CurrencyID.Premium)
			{
				Currencies.ShowNotEnoughPremiumCurrency();
			}
			else
			{
				GuiManager.ShowModal_1Button(ScriptLocalization.Get("Dialog_NotEnoughCurrency_Title").Replace("{0}", m_definition.Currency.ToString()), ScriptLocalization.Get("Dialog_NotEnoughCurrency_Body"));
			}
			return;
		}
		if (DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(m_definition.Object), PrefabDB.GetPrefab("ParticleRoot_ShopBuyImpact")) == null)
		{
			return;
		}
		Currencies.Charge(m_definition.Currency, m_definition.Cost);
		ShopSaveManager.AddShopItemBought(m_definition.Object);
		Singleton<InLevel_UIEventHandler>.Instance.UberShop.Fill();
	}
}
