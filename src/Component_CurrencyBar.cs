using UnityEngine;

/// <summary>
/// One currency counter in a HUD.
/// </summary>
public class Component_CurrencyBar : MonoBehaviour
{
	/// <summary>
	/// A press opens the gem shop.
	/// </summary>
	public void OnClick()
	{
		Component_NGUI_PremiumCurrencyMenu.Show();
	}
}
