// Stand-in for UnityEngine.SceneManagement.SceneManager: loads the scenes the host registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestSceneLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.name = Engine.ActiveSceneName;
            return scene;
        }
    }
}
