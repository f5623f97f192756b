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
		RefreshAllPips();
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

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}

	private void SetPip(UILabel pip, int count)
	{
		pip.text = count.ToString();
		pip.gameObject.SetActive(count > 0);
	}
}
