using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeDragons;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The player's wallet: an amount per currency, each kept within its cap. Starting amounts, caps
/// and the camp objects a currency turns into come from the _Data_Currencies table.
/// </summary>
public static class Currencies
{
	public static Dictionary<CurrencyID, int> CurrencyCaps = new Dictionary<CurrencyID, int>();
	public static Dictionary<CurrencyID, int> Amounts = new Dictionary<CurrencyID, int>();

	private static Dictionary<CurrencyID, int> s_startingAmounts = new Dictionary<CurrencyID, int>();
	// Per currency: camp prefab names with the amount each is worth, largest first.
	private static Dictionary<CurrencyID, List<KeyValuePair<string, int>>> s_campPrefabs = new Dictionary<CurrencyID, List<KeyValuePair<string, int>>>();

	public static void Init()
	{
		ExcelTextDatabase db = new ExcelTextDatabase("_Data_Currencies");
		for (int row = 0; row < db.NumRows; row++)
		{
			CurrencyID id = (CurrencyID)Enum.Parse(typeof(CurrencyID), db.GetString(row, "ID"));
			s_startingAmounts[id] = db.GetInt(row, "Start");
			CurrencyCaps[id] = db.GetInt(row, "Cap");
			if (!Amounts.ContainsKey(id))
			{
				Amounts[id] = 0;
			}
			List<KeyValuePair<string, int>> prefabs = new List<KeyValuePair<string, int>>();
			foreach (string item in db.GetList(row, "CampPrefabs"))
			{
				string[] parts = item.Split('=');
				prefabs.Add(new KeyValuePair<string, int>(parts[0].Trim(), int.Parse(parts[1])));
			}
			s_campPrefabs[id] = prefabs;
		}
	}

	public static void SetNewGameData()
	{
		foreach (KeyValuePair<CurrencyID, int> start in s_startingAmounts)
		{
			Amounts[start.Key] = start.Value;
		}
		Debug.Log("[Currencies] New game wallet: " + string.Join(", ", Amounts.Select(a => a.Key + " " + a.Value)));
	}

	public static bool CanAfford(CurrencyID i_id, int i_amount)
	{
		return Amounts[i_id] >= i_amount;
	}

	public static void Charge(CurrencyID i_id, int i_amount, EnumEconSpendType? i_spendType = null)
	{
		Amounts[i_id] -= i_amount;
		Debug.Log("[Currencies] Charged " + i_amount + " " + i_id + (i_spendType.HasValue ? " for " + i_spendType.Value : string.Empty) + ", left " + Amounts[i_id]);
	}

	/// <summary>
	/// Credits what fits under the cap and returns the rest (0 when all of it fitted).
	/// </summary>
	public static int Credit(CurrencyID i_id, int i_amount, EnumEconEarnType i_earnType, string i_levelID, MatchObjectDefinition i_definition, int? i_instanceID)
	{
		int credited = Mathf.Clamp(CurrencyCaps[i_id] - Amounts[i_id], 0, i_amount);
		Amounts[i_id] += credited;
		Debug.Log("[Currencies] Credited " + credited + " of " + i_amount + " " + i_id + " (" + i_earnType + "), now " + Amounts[i_id] + "/" + CurrencyCaps[i_id]);
		return i_amount - credited;
	}

	/// <summary>
	/// Turns an amount into the currency's camp objects (largest first), waiting among the rewards
	/// brought home to the camp.
	/// </summary>
	public static void CreateCurrencyInCamp(CurrencyID i_id, int i_amount)
	{
		SaveData_BringHome data = new SaveData_BringHome();
		foreach (KeyValuePair<string, int> prefab in s_campPrefabs[i_id])
		{
			for (; i_amount >= prefab.Value; i_amount -= prefab.Value)
			{
				data.m_drawnObjectsData.Add(prefab.Key);
			}
		}
		GGSaveLoad.SaveBringHomeData(data);
	}

	public static void ShowNotEnoughEnergyDialog(int i_energyNeeded)
	{
		GuiManager.ShowModal_1Button(ScriptLocalization.Get("Dialog_NotEnoughEnergy_Title"),
			ScriptLocalization.Get("Dialog_NotEnoughEnergy_Body").Replace("{0}", i_energyNeeded.ToString()).Replace("{1}", Amounts[CurrencyID.Energy].ToString()));
	}

	public static void ShowNotEnoughPremiumCurrency()
	{
		GuiManager.ShowModal_1Button(ScriptLocalization.Get("Dialog_NotEnoughGems_Title"), ScriptLocalization.Get("Dialog_NotEnoughGems_Body"));
	}
}
