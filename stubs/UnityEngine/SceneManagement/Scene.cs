// Stand-in for UnityEngine.SceneManagement.Scene: name and build index of a scene the host registered.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }
}
