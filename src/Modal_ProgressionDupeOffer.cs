using UnityEngine;

/// <summary>
/// Dialog offering to open a glass case that holds an object the player already has.
/// </summary>
public class Modal_ProgressionDupeOffer : MonoBehaviour
{
	private DrawnObject m_glassCase;
	private GameObject m_itemInsideCase;

	public void Show(DrawnObject glassCase, GameObject itemInsideCase)
	{
		m_glassCase = glassCase;
		m_itemInsideCase = itemInsideCase;
		gameObject.SetActive(true);
		Debug.Log("[Modal] ProgressionDupeOffer: " + glassCase.Definition.Name + " holding " + itemInsideCase.name);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
