using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// Dialog describing a daily gem pass subscription before it is bought.
/// </summary>
public class Component_NGUI_ModalDailyPassConfirm : MonoBehaviour
{
	public UILabel m_costLabel;

	private PremiumCurrencyPackDefinition m_definition;

	public void ShowForSubscription(PremiumCurrencyPackDefinition definition)
	{
		m_definition = definition;
		m_costLabel.text = definition.LocalizedCost;
		gameObject.SetActive(true);
		Debug.Log("[Modal] DailyPassConfirm: " + definition.LocalizedCost);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The buy asks the store; once paid, the gem pack runs 30 days more.
	/// </summary>
	public void BuyPressed()
	{
		if (Billing.Purchase(m_definition.ProductID))
		{
			DailyPass.CRM_CreditDailyGemPack();
		}
		gameObject.SetActive(false);
	}
}
