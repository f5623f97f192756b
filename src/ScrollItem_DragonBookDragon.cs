using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// One dragon in the dragon book: its icon and name.
/// </summary>
public class ScrollItem_DragonBookDragon : MonoBehaviour
{
	public Component_NGUI_DrawnObjectIcon m_drawnIcon_dragon;
	public UILabel m_nameLabel;

	/// <summary>
	/// Horizontal distance from the centre of the scroll view holding this item.
	/// </summary>
	public float DeltaXFromCenter
	{
		get
		{
			float centerX = 0f;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				if (t.GetComponent<UIPanel>() != null)
				{
					centerX = t.position.x;
					break;
				}
			}
			return Mathf.Abs(transform.position.x - centerX);
		}
	}

	public void SetInfo(GGDragonInfo info)
	{
		DrawnObject.CreateIcon_ForNGUI(PrefabDB.GetPrefab(info.prefabName), m_drawnIcon_dragon);
		m_nameLabel.text = info.firstName;
	}
}
