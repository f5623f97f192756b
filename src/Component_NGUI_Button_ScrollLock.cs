using UnityEngine;

/// <summary>
/// Button that locks the level camera's scrolling.
/// </summary>
public class Component_NGUI_Button_ScrollLock : MonoBehaviour
{
}
