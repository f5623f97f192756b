using UnityEngine;

/// <summary>Marks a drawn object holding loot (its DrawnObject.CustomLootBundle) packed inside it; a tap opens it.</summary>
public class LootOrb : MonoBehaviour
{
    // Tapped on the board: the loot comes out into free cells and the orb goes.
    void OnClick()
    {
        DrawnObject orb = GetComponent<DrawnObject>();
        if (!orb.HasCustomLoot)
        {
            return;
        }
        for (int i = 0; i < orb.CustomLootBundle.Count; i++)
        {
            DrawnObject.CreateInFreeCell(orb.CustomLootBundle.GetPrefabAtIndex(i));
        }
        orb.CustomLootBundle = null;
        orb.DestroyDrawnObject();
    }
}
