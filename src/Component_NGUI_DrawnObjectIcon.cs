using UnityEngine;

/// <summary>
/// UI slot showing the icon of a drawn object; DrawnObj is the icon object made for it.
/// </summary>
public class Component_NGUI_DrawnObjectIcon : MonoBehaviour
{
	public DrawnObject DrawnObj;
}
