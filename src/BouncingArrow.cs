using System.Collections.Generic;
using UnityEngine;

/// <summary>A help arrow over a HUD button until the player used it; a disabled type stays hidden.</summary>
public class BouncingArrow : MonoBehaviour
{
    public HelpArrowTypeID m_type;

    static readonly List<BouncingArrow> s_arrows = new List<BouncingArrow>();
    static readonly HashSet<HelpArrowTypeID> s_disabled = new HashSet<HelpArrowTypeID>();

    void OnEnable()
    {
        if (s_disabled.Contains(m_type))
        {
            gameObject.SetActive(false);
            return;
        }
        if (!s_arrows.Contains(this))
        {
            s_arrows.Add(this);
        }
    }

    void OnDestroy()
    {
        s_arrows.Remove(this);
    }

    public static void Disable(HelpArrowTypeID type)
    {
        s_disabled.Add(type);
        foreach (BouncingArrow arrow in s_arrows.ToArray())
        {
            if (arrow != null && arrow.m_type == type)
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>The arrows of the scene being left go with it.</summary>
    public static void SceneExitCleanup()
    {
        s_arrows.Clear();
    }
}
