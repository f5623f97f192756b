using UnityEngine;

/// <summary>
/// Dialog offering to open a glass case that holds an object the player already has.
/// </summary>
public class Modal_ProgressionDupeOffer : MonoBehaviour
{
	public void Show(DrawnObject glassCase, GameObject itemInsideCase)
	{
		gameObject.SetActive(true);
		Debug.Log("[Modal] ProgressionDupeOffer: " + glassCase.Definition.Name + " holding " + itemInsideCase.name);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
