using UnityEngine;

/// <summary>
/// Holder of the localized drop-target hint text in the level HUD.
/// </summary>
public class Localization_TextObjectToggler : MonoBehaviour
{
}
