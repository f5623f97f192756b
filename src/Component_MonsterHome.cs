using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A camp dragon home counting its dragons' rest in a coroutine that suspension can end.</summary>
public class Component_MonsterHome : MonoBehaviour
{
    public float m_restedSeconds;

    static readonly List<Component_MonsterHome> s_homes = new List<Component_MonsterHome>();
    IEnumerator m_restRoutine;

    void OnEnable()
    {
        s_homes.Add(this);
        StartResting();
    }

    void OnDisable()
    {
        s_homes.Remove(this);
        StopResting();
    }

    void StartResting()
    {
        m_restRoutine = Coroutine_Rest();
        StartCoroutine(m_restRoutine);
    }

    void StopResting()
    {
        if (m_restRoutine != null)
        {
            StopCoroutine(m_restRoutine);
            m_restRoutine = null;
        }
    }

    IEnumerator Coroutine_Rest()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            m_restedSeconds += 1f;
        }
    }

    public static void Application_UnSuspended()
    {
        foreach (Component_MonsterHome home in s_homes.ToArray())
        {
            if (home == null)
            {
                s_homes.Remove(home);
                continue;
            }
            home.StopResting();
            home.StartResting();
        }
    }
}
