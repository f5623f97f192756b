// Stand-in for the GameSparks SDK namespace GameSparks.Core. The game names it in a using line only
// (its backend calls go through the game backend service), so it holds nothing but a marker that
// makes the namespace exist for the game's assembly.
namespace GameSparks.Core
{
    internal static class NamespaceMarker
    {
    }
}
