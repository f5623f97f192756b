using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	public static class GGUtils
	{
		/// <summary>
		/// Compares dotted versions part by part as numbers ("1.10" is above "1.9", a missing part
		/// counts as 0): 1 when i_versionA is higher, -1 when lower, 0 when equal.
		/// </summary>
		public static int CompareAppVersions(string i_versionA, string i_versionB)
		{
			string[] partsA = i_versionA.Split('.');
			string[] partsB = i_versionB.Split('.');
			int count = Mathf.Max(partsA.Length, partsB.Length);
			for (int i = 0; i < count; i++)
			{
				int a = versionPart(partsA, i);
				int b = versionPart(partsB, i);
				if (a != b)
				{
					return a > b ? 1 : -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Opens the app's page in the platform's store.
		/// </summary>
		public static void OpenMergeDragonsStorePage()
		{
			string url = Application.platform == RuntimePlatform.IPhonePlayer
				? "itms-apps://itunes.apple.com/app/" + Application.identifier
				: "market://details?id=" + Application.identifier;
			Debug.Log("[GGUtils] Opening store page " + url);
			Application.OpenURL(url);
		}

		/// <summary>
		/// Tells the player what a redeemed gift granted, in a one-button dialog.
		/// </summary>
		public static void ShowGemsAwardedPopup(int i_gems, int i_emblems, int i_stones, bool i_isGemPack30DayEarned)
		{
			List<string> granted = new List<string>();
			if (i_gems > 0)
			{
				granted.Add(i_gems + " Gems");
			}
			if (i_emblems > 0)
			{
				granted.Add(i_emblems + " Coins");
			}
			if (i_stones > 0)
			{
				granted.Add(i_stones + " Stones");
			}
			if (i_isGemPack30DayEarned)
			{
				granted.Add("the 30 day Gem Pack");
			}
			GuiManager.ShowModal_1Button(ScriptLocalization.Script.SuccessExclamation, "You received " + string.Join(", ", granted) + ".");
		}

		private static int versionPart(string[] i_parts, int i_index)
		{
			int value = 0;
			if (i_index < i_parts.Length)
			{
				int.TryParse(i_parts[i_index], out value);
			}
			return value;
		}
	}
}
