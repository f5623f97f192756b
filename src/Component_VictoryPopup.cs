using System;
using UnityEngine;

/// <summary>
/// World map celebration popup: a header and the list of what was unlocked.
/// </summary>
public class Component_VictoryPopup : MonoBehaviour
{
	public UILabel m_headerLabel;
	public UILabel m_bulletsLabel;

	private Action m_onClose;

	public void Show(string header, string bullets = null, Action onClose = null)
	{
		m_onClose = onClose;
		m_headerLabel.text = header;
		m_bulletsLabel.text = bullets ?? string.Empty;
		gameObject.SetActive(true);
		Debug.Log("[Modal] VictoryPopup: " + header + (bullets != null ? " / " + bullets : ""));
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
		if (m_onClose != null)
		{
			m_onClose();
		}
	}
}
