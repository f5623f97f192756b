using UnityEngine;

/// <summary>
/// Dialog for renaming a dragon.
/// </summary>
public class Modal_SetDragonName : MonoBehaviour
{
}
