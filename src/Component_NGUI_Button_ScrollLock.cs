using UnityEngine;

/// <summary>
/// Button that locks the level camera's scrolling; a press turns the lock on or off, kept with the
/// settings.
/// </summary>
public class Component_NGUI_Button_ScrollLock : MonoBehaviour
{
	public void OnClick()
	{
		Game.Instance.ScrollLockActive = !Game.Instance.ScrollLock_SavedState;
		CameraManager.Instance.isLocked = Game.Instance.ScrollLockActive;
		Debug.Log("[UI] ScrollLock: " + (Game.Instance.ScrollLockActive ? "on" : "off"));
	}
}
