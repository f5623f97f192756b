// Stand-in for the SimpleJSON library: only a using line names it; the marker makes it exist.
namespace SimpleJSON
{
    internal static class NamespaceMarker
    {
    }
}
