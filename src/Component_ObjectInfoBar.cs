using UnityEngine;

/// <summary>
/// Level HUD bar with the name of the tapped object; its action button opens the object's chain.
/// Sits on the same object as InLevel_UIEventHandler.
/// </summary>
public class Component_ObjectInfoBar : MonoBehaviour
{
	public UILabel m_nameLabel;

	private MatchObjectDefinition m_definition;

	public void ShowForDefinition(MatchObjectDefinition definition)
	{
		m_definition = definition;
		m_nameLabel.text = definition.Name;
		UpdateVisibilityOfInfoBarBasedOnCurrentState();
		Debug.Log("[HUD] ObjectInfoBar: " + definition.Name);
	}

	public void ClearInfo()
	{
		m_definition = null;
		m_nameLabel.text = string.Empty;
	}

	/// <summary>
	/// The bar shows while it holds an object.
	/// </summary>
	public void UpdateVisibilityOfInfoBarBasedOnCurrentState()
	{
		Singleton<InLevel_UIEventHandler>.Instance.ObjectInforBar_Container.SetActive(m_definition != null);
	}

	public void TryTriggerObjectAction()
	{
		if (m_definition == null || m_definition.HasChain == false)
		{
			return;
		}
		Singleton<InLevel_UIEventHandler>.Instance.DiscoveryMenu.ShowFor(m_definition, DiscoveryMenuTypeID.ChainInfo);
	}
}
