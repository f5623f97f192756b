using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// The guide character in the HUD with two speech bubbles: the level goal, and a generic one
	/// (icon, text and progress) for the world map quests.
	/// </summary>
	public class GGEzraHud : MonoBehaviour
	{
		public enum Expression
		{
			Happy
		}

		public UIWidget genericBubble;
		public UISprite genericBubbleIcon;
		public UILabel genericBubbleText;
		public UILabel genericBubbleProgress;

		public UIWidget goalBubble;
		public UILabel goalBubbleText;

		public void ShowGenericBubble(string iconSpriteName, string text, string progress)
		{
			genericBubbleIcon.spriteName = iconSpriteName;
			genericBubbleText.text = text;
			genericBubbleProgress.text = progress;
			genericBubble.gameObject.SetActive(true);
			Debug.Log("[Ezra] " + text + " (" + progress + ")");
		}

		public void HideGenericBubble()
		{
			genericBubble.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows how many of which object win the level; levels without such a goal show none.
		/// </summary>
		public void ShowGoalBubble(string prefabName, int amount)
		{
			if (string.IsNullOrEmpty(prefabName))
			{
				return;
			}
			goalBubbleText.text = amount + " x " + MatchObjectDefinition.Definitions[prefabName].Name;
			goalBubble.gameObject.SetActive(true);
			Debug.Log("[Ezra] Goal: " + goalBubbleText.text);
		}

		public void PlayRandomSound(Expression expression)
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_EzraHappy, BundlePlayTypeID.Random);
		}
	}
}
