using UnityEngine;

/// <summary>
/// Dialog confirming a gem purchase.
/// </summary>
public class Component_NGUI_ModalBoughtGems : MonoBehaviour
{
}
