using UnityEngine;

/// <summary>
/// Gem purchase button; locked while child mode is on.
/// </summary>
public class Component_NGUI_PremiumPurchaseButton : MonoBehaviour
{
	public UIButton m_button;
	public GameObject m_lockedIcon;

	void Start()
	{
		UpdateStatusForCurrentChildMode();
	}

	public void UpdateStatusForCurrentChildMode()
	{
		m_button.enabled = !Game.ChildModeOn;
		m_lockedIcon.SetActive(Game.ChildModeOn);
		Debug.Log("[UI] PremiumPurchaseButton: " + (Game.ChildModeOn ? "locked (child mode)" : "unlocked"));
	}
}
