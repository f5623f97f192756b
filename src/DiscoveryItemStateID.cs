/// <summary>Discovery state of a match object definition.</summary>
public enum DiscoveryItemStateID
{
    Unknown,
    Undiscovered,
    JustDiscoveredAndUnlockable,
}
