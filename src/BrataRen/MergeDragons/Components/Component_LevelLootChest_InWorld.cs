using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// The level rewards chest standing on the world map until its towers fall; fx is its glow.
	/// </summary>
	public class Component_LevelLootChest_InWorld : MonoBehaviour
	{
		public GameObject fx;
	}
}
