/// <summary>The bouncing help arrows that point the player at a HUD button.</summary>
public enum HelpArrowTypeID
{
    DragonBook,
    ExitLevel
}
