// Stand-in for UnityEngine.SceneManagement.Scene: the name of a scene the host registered.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }
}
