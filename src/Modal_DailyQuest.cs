using UnityEngine;

/// <summary>
/// Dialog of the daily quests.
/// </summary>
public class Modal_DailyQuest : MonoBehaviour
{
}
