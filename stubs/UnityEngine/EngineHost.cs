// The host's handle on the engine stand-in (plays Unity's player loop): scenes, frames, pause/quit, reset for tests.
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string s_persistentDataPath;

        internal static float FrameStep { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

        /// <summary>
        /// Defaults to the GAME_SAVE_DIR variable or else a folder under the temp directory,
        /// created on each read; setting it drops the cached PlayerPrefs so they reload from the
        /// new folder.
        /// </summary>
        public static string PersistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                    s_persistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "game-persistent-data");
                }
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set
            {
                s_persistentDataPath = value;
                PlayerPrefs.ClearCache();
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.RegisterScene(name, build);
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end)
            {
                Engine.Frame();
            }
        }

        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
        }

        public static void Reset()
        {
            Engine.Reset();
        }
    }
}
