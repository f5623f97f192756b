/// <summary>
/// Discovery state of a match object definition for the discovery menu.
/// </summary>
public enum DiscoveryItemStateID
{
    Unknown,
    Undiscovered,
    JustDiscoveredAndUnlockable,
}
