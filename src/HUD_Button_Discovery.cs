using UnityEngine;

/// <summary>
/// HUD button that opens the discovery menu; sounds of new discoveries play at it.
/// </summary>
public class HUD_Button_Discovery : MonoBehaviour
{
}
