using UnityEngine;

/// <summary>
/// Dialog for collecting the daily pass gems.
/// </summary>
public class Component_NGUI_ModalCollectDailyGems : MonoBehaviour
{
}
