using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// An enemy tower on the world map of a group (type: "camp", "star", "levelrewards", "kala");
	/// once active, each tap changes its prompt text.
	/// </summary>
	public class Component_ZomblinTower : MonoBehaviour
	{
		public string type;
		public bool isActive = false;
		public int tapCount = 0;
		public GameObject arrow;
		public Component_ZomblinTowerAnimation animation;
		public UILabel tapText;
		public string[] tapTexts = { "Tap!", "Again!", "Once more!" };

		public void CycleTapText()
		{
			tapText.text = tapTexts[tapCount % tapTexts.Length];
			tapText.gameObject.SetActive(true);
			Debug.Log("[Map] Tower " + name + " (" + type + "): " + tapText.text);
		}

		public void HideTapText()
		{
			tapText.gameObject.SetActive(false);
		}
	}
}
