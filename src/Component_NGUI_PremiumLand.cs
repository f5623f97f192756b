using UnityEngine;

/// <summary>
/// Info panel of a premium land in the camp: locked until bought, or already open.
/// </summary>
public class Component_NGUI_PremiumLand : MonoBehaviour
{
	public GameObject m_buyButton;
	public GameObject m_completeStamp;

	private string m_premiumLandId;

	public void ShowForPremiumLandId(string premiumLandId, bool isGoalComplete)
	{
		m_premiumLandId = premiumLandId;
		m_buyButton.SetActive(!isGoalComplete);
		m_completeStamp.SetActive(isGoalComplete);
		gameObject.SetActive(true);
		Debug.Log("[HUD] PremiumLand: " + premiumLandId + (isGoalComplete ? " (open)" : " (locked)"));
	}

	/// <summary>
	/// The buy button: asks the store for the land's product (premium_land_1 to 3 for lands A to C);
	/// only a paid purchase opens the land.
	/// </summary>
	public void BuyPressed()
	{
		int index = m_premiumLandId[0] - 'A';
		if (Billing.Purchase("premium_land_" + (index + 1)))
		{
			InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
			new System.Action[] { hud.CompletePremiumLandPurchase, hud.CompletePremiumLandPurchase2, hud.CompletePremiumLandPurchase3 }[index]();
			ClosePressed();
		}
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
