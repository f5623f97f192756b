/// <summary>The game's top-level state; the first value is the state while data loads.</summary>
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
