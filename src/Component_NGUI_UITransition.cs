using UnityEngine;

/// <summary>
/// Shows and hides the dialog or panel it sits on.
/// </summary>
public class Component_NGUI_UITransition : MonoBehaviour
{
	public void Show(bool playSound = true)
	{
		Debug.Log("[UI] Show " + name);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		Debug.Log("[UI] Hide " + name);
		gameObject.SetActive(false);
	}
}
