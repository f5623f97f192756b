// Stand-in for UnityEngine.Screen: a fixed screen size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1024;
        public static int height { get; } = 768;
    }
}
