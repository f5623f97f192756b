// Stand-in for UnityEngine.KeyCode (the keys the game reads).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
