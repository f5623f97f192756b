// Stand-in for the SimpleJSON library namespace. The game names it in a using line only, so it holds
// nothing but a marker that makes the namespace exist for the game's assembly.
namespace SimpleJSON
{
    internal static class NamespaceMarker
    {
    }
}
