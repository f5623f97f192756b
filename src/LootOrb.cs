using UnityEngine;

/// <summary>Marks a drawn object holding loot (its DrawnObject.CustomLootBundle) packed inside it.</summary>
public class LootOrb : MonoBehaviour
{
}
