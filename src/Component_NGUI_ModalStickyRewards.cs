using UnityEngine;

/// <summary>
/// Dialog listing the competition rewards.
/// </summary>
public class Component_NGUI_ModalStickyRewards : MonoBehaviour
{
}
