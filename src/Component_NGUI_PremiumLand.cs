using UnityEngine;

/// <summary>
/// Info panel of a premium land in the camp: locked until bought, or already open.
/// </summary>
public class Component_NGUI_PremiumLand : MonoBehaviour
{
	public GameObject m_buyButton;
	public GameObject m_completeStamp;

	public void ShowForPremiumLandId(string premiumLandId, bool isGoalComplete)
	{
		m_buyButton.SetActive(!isGoalComplete);
		m_completeStamp.SetActive(isGoalComplete);
		gameObject.SetActive(true);
		Debug.Log("[HUD] PremiumLand: " + premiumLandId + (isGoalComplete ? " (open)" : " (locked)"));
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
