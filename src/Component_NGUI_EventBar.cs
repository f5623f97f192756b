using UnityEngine;

/// <summary>
/// Progress bar of an event level; shows the event's currency icon.
/// </summary>
public class Component_NGUI_EventBar : MonoBehaviour
{
	public UISprite m_currencyIcon;

	public void SetEventCurrencyIcon(string resourceId)
	{
		m_currencyIcon.spriteName = resourceId;
		Debug.Log("[HUD] EventBar: currency " + resourceId);
	}
}
