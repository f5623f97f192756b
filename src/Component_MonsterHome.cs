using UnityEngine;

/// <summary>A camp dragon home; no scene of this port holds one, so no rest coroutine needs restarting after a suspension.</summary>
public class Component_MonsterHome : MonoBehaviour
{
    public static void Application_UnSuspended()
    {
    }
}
