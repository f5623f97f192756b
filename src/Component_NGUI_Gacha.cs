using UnityEngine;
using BrataRen.MergeDragons;
using BrataRen.Framework.Services.GameBackend.LiveEvent;

/// <summary>
/// The event's gacha: three chests bought with gems (the small one free once per period).
/// </summary>
public class Component_NGUI_Gacha : MonoBehaviour
{
	public UILabel m_freeLabel;

	private string m_resourceId;

	public void Init(string resourceId, LiveEventGachaRO gachaDefinition)
	{
		m_resourceId = resourceId;
	}

	public void Show()
	{
		m_freeLabel.text = GGGachaManager.GetGachaCountdownText();
		gameObject.SetActive(true);
		Debug.Log("[Modal] Gacha: event currency " + m_resourceId + ", " + m_freeLabel.text);
	}

	public void OnSmallPressed()
	{
		Open(GGGachaManager.GachaLevel.Small);
	}

	public void OnMediumPressed()
	{
		Open(GGGachaManager.GachaLevel.Medium);
	}

	public void OnLargePressed()
	{
		Open(GGGachaManager.GachaLevel.Large);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}

	private void Open(GGGachaManager.GachaLevel level)
	{
		GGGachaManager.TryPurchaseGacha(level, (success) =>
		{
			// A bought chest lands on the board, so the shop closes to show it.
			if (success)
			{
				gameObject.SetActive(false);
			}
		});
	}
}
