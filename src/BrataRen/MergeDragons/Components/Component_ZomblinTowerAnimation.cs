using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// Hit and collapse animations of a world map enemy tower.
	/// </summary>
	public class Component_ZomblinTowerAnimation : MonoBehaviour
	{
		public void PlayTapAnim()
		{
			Debug.Log("[Map] Tower anim: hit");
		}

		public void PlayDestroyAnim()
		{
			Debug.Log("[Map] Tower anim: destroyed");
		}
	}
}
