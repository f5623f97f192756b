// Stand-in for UnityEngine.RuntimePlatform.
namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's platform values exist here.
    /// </summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
