// Stand-in for UnityEngine.Application: platform and settings the host can set.
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; } = "1.0.0";
        public static string identifier { get; } = "com.example.game";

        public static string persistentDataPath
        {
            get { return EngineHost.PersistentDataPath; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
        }
    }
}
