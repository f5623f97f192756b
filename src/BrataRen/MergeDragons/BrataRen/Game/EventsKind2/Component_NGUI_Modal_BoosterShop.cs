using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
	/// <summary>Score puzzle dialog offering more of one booster (shovel, bomb, swapper).</summary>
	public class Component_NGUI_Modal_BoosterShop : MonoBehaviour
	{
		public void Show(GGBoosterType boosterType)
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] BoosterShop: " + boosterType);
		}
	}
}
