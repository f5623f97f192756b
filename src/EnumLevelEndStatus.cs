/// <summary>Why a level ended, as LevelUtils.EndLevel records it.</summary>
public enum EnumLevelEndStatus
{
    WIN,
    DEFEAT,
    LEAVE,
    CAMP
}
