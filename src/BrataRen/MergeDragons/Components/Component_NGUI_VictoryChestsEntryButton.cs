using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// HUD button of the victory chests won in levels.
	/// </summary>
	public class Component_NGUI_VictoryChestsEntryButton : MonoBehaviour
	{
		private static Component_NGUI_VictoryChestsEntryButton s_button;

		private void Awake()
		{
			s_button = this;
		}

		public static void ShowChestHUD(bool show)
		{
			Debug.Log("[HUD] VictoryChests: " + (show ? "shown" : "hidden"));
			if (s_button != null)
			{
				s_button.gameObject.SetActive(show);
			}
		}
	}
}
