using UnityEngine;

/// <summary>
/// One item of a discovery chain: its icon and name, or a question mark while undiscovered.
/// </summary>
public class ScrollItem_ItemDiscovered : MonoBehaviour
{
	public Component_NGUI_DrawnObjectIcon m_drawnIcon_main;
	public UILabel m_nameLabel;
	public GameObject m_finalItemMarker;

	public void SetInfo(MatchObjectDefinition definition, bool isFinalItem)
	{
		DrawnObject.CreateIcon_ForNGUI(PrefabDB.GetPrefab(definition.PrefabName), m_drawnIcon_main);
		bool known = definition.m_discoveryState != DiscoveryItemStateID.Unknown && definition.m_discoveryState != DiscoveryItemStateID.Undiscovered;
		m_nameLabel.text = known ? definition.Name : "?";
		m_finalItemMarker.SetActive(isFinalItem);
	}
}
