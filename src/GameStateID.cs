/// <summary>
/// The game's top-level state. The first value is the state at start-up, while data loads.
/// </summary>
public enum GameStateID
{
    InitializingLoad,
    LoadingWorldMap,
    WorldMap,
    LoadingLevel,
    InLevel,
    LoadingFriendCamp,
    InFriendCamp,
}
