using UnityEngine;

/// <summary>
/// Marks a drawn object that holds loot (its DrawnObject.CustomLootBundle) packed inside it.
/// </summary>
public class LootOrb : MonoBehaviour
{
    public DrawnObject DrawnObj
    {
        get { return GetComponent<DrawnObject>(); }
    }
}
