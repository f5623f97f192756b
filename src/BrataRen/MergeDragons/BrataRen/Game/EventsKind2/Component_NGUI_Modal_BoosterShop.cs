using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
	/// <summary>Score puzzle dialog offering more of one booster (shovel, bomb, swapper).</summary>
	public class Component_NGUI_Modal_BoosterShop : MonoBehaviour
	{
		private GGBoosterType m_boosterType;

		public void Show(GGBoosterType boosterType)
		{
			m_boosterType = boosterType;
			gameObject.SetActive(true);
			Debug.Log("[Modal] BoosterShop: " + boosterType);
		}

		public void ClosePressed()
		{
			gameObject.SetActive(false);
		}
	}
}
