// Stand-in for the GramFramework SDK namespace, which the game names only in a using line.
// A namespace is only seen from another assembly when a type lives in it, hence the empty marker class.
namespace GramFramework
{
    internal static class GramFrameworkNamespace
    {
    }
}
