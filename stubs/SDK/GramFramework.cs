// Stand-in for the GramFramework SDK: only a using line names it; the marker makes it exist.
namespace GramFramework
{
    internal static class NamespaceMarker
    {
    }
}
