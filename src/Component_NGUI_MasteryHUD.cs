using UnityEngine;

/// <summary>
/// HUD counter of the dragon mastery level.
/// </summary>
public class Component_NGUI_MasteryHUD : MonoBehaviour
{
}
