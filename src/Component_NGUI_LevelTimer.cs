using UnityEngine;

/// <summary>
/// HUD timer of a challenge level.
/// </summary>
public class Component_NGUI_LevelTimer : MonoBehaviour
{
}
