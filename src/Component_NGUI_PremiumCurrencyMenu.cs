using UnityEngine;

/// <summary>
/// The gem shop. s_menu is the open menu's object, or null when none exists in this scene.
/// </summary>
public class Component_NGUI_PremiumCurrencyMenu : MonoBehaviour
{
	public static GameObject s_menu = null;

	private void Awake()
	{
		s_menu = gameObject;
	}

	public static void SceneChangeCleanup()
	{
		s_menu = null;
	}
}
