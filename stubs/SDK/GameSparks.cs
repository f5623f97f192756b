// Stand-in for the GameSparks SDK: only a using line names GameSparks.Core; the marker makes it exist.
namespace GameSparks.Core
{
    internal static class NamespaceMarker
    {
    }
}
