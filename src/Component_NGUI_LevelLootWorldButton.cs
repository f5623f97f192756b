using UnityEngine;

/// <summary>
/// World map button of the loot brought home from the last level. CurrentLevelRewardCount is the
/// number of items saved from it, -1 when none were.
/// </summary>
public class Component_NGUI_LevelLootWorldButton : MonoBehaviour
{
	public static int CurrentLevelRewardCount = -1;
}
