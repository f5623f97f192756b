using UnityEngine;

/// <summary>
/// HUD timer of the sleeping dragons.
/// </summary>
public class Component_NGUI_DragonSleepTimer : MonoBehaviour
{
}
