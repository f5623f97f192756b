// Stand-in for UnityEngine.Screen: a fixed screen size the host may change.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }
}
