using UnityEngine;

/// <summary>
/// One currency counter in the level HUD.
/// </summary>
public class Component_CurrencyBar : MonoBehaviour
{
}
