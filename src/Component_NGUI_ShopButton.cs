using UnityEngine;

/// <summary>
/// HUD shop button with a pip counting the new items in the shops.
/// </summary>
public class Component_NGUI_ShopButton : MonoBehaviour
{
	public GameObject m_pip;
	public UILabel m_pipLabel;

	public void SetPipStatus(int count)
	{
		m_pip.SetActive(count > 0);
		m_pipLabel.text = count.ToString();
	}
}
