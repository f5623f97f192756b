/// <summary>The state of the level being played. Loading lasts until Level.LoadComplete_StartPlaying.</summary>
public enum LevelStateID
{
    Loading,
    Playing,
    Complete,
    Defeat
}
