using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// Gem purchase button of a pack of the gem shop; locked while child mode is on, as it is each
/// time it shows.
/// </summary>
public class Component_NGUI_PremiumPurchaseButton : MonoBehaviour
{
	public UIButton m_button;
	public GameObject m_lockedIcon;
	public PremiumCurrencyPackDefinition m_definition;

	void OnEnable()
	{
		UpdateStatusForCurrentChildMode();
	}

	public void UpdateStatusForCurrentChildMode()
	{
		m_button.enabled = !Game.ChildModeOn;
		m_lockedIcon.SetActive(Game.ChildModeOn);
		Debug.Log("[UI] PremiumPurchaseButton: " + (Game.ChildModeOn ? "locked (child mode)" : "unlocked"));
	}

	/// <summary>
	/// A gems pack is bought through the store, its gems credited once paid; the daily pass pack
	/// opens the daily pass confirmation.
	/// </summary>
	public void OnClick()
	{
		if (m_definition.Kind == "DailyPass")
		{
			if (Game.InWorld)
			{
				Singleton<WorldMap_UIEventHandler>.Instance.ShowForPremiumCurrencySubscription(m_definition);
			}
			else
			{
				Singleton<InLevel_UIEventHandler>.Instance.ShowDailyPassConfirmation(m_definition);
			}
		}
		else if (Billing.Purchase(m_definition.ProductID))
		{
			Currencies.Credit(CurrencyID.Premium, m_definition.Gems, EnumEconEarnType.STORE_PURCHASE, null, null, null);
			GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
		}
	}
}
