using System.Reflection;
using UnityEngine;

/// <summary>Plays the sound effects (named clips), logging "[Audio] name".</summary>
public class AudioManager : Singleton<AudioManager>
{
    public AudioClip SFX_Bundle_EzraAppear_Fireworks, SFX_Bundle_EzraHappy, SFX_Bundle_PageFlipSound,
        SFX_Bundle_ZomblinTowerDamaged, SFX_CampNodeHeal, SFX_Celebrate_CampUnlocked,
        SFX_Celebrate_KalaSaved, SFX_Celebrate_LevelRewardsUnlocked, SFX_Celebrate_QuestsUnlocked,
        SFX_Friend_AddFriend, SFX_Friend_MapToggleGroupExpand, SFX_Friend_Profile_ProfanityFound,
        SFX_Friend_Profile_Save, SFX_Friend_Profile_SelectPortrait, SFX_Friend_SearchTriggered,
        SFX_Friend_Search_X, SFX_Friend_SocialDragonGet, SFX_Friend_SocialDragonProgress,
        SFX_Friend_TapInvite, SFX_Friend_TextEntryCharacter, SFX_GotLevelProgressReward,
        SFX_HomeStarCountIncreased, SFX_JustDiscoveredItem, SFX_Moon_GachaHit, SFX_OptionToggleOff,
        SFX_OptionToggleOn, SFX_QuestComplete, SFX_QuestProgressed, SFX_SelectSecretLevel,
        SFX_ShowChallengeRewards, SFX_StarImpact, SFX_WorldLevelUnlock, SFX_ZomblinTowerHitByEnergyFull,
        SFX_ZomblinTowerTappedByPlayer_Overlay1;

    AudioClip m_dialogClosed;

    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    void Awake()
    {
        // One sound player for the whole run; each SFX is a clip named as its field.
        DontDestroyOnLoad(gameObject);
        foreach (FieldInfo field in GetType().GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(this, Clip(field.Name));
            }
        }
        m_dialogClosed = Clip("SFX_DialogClosed");
    }

    public static void PlayDialogClosedSound()
    {
        Instance.Play(Instance.m_dialogClosed);
    }

    public void Play(AudioClip clip, float volume = 1.0f)
    {
        if (clip == null)
        {
            return;
        }
        Debug.Log("[Audio] " + clip.name);
    }

    /// <summary>Plays a bundle of variations of one sound (its named clip stands for them).</summary>
    public void Play(AudioClip bundle, BundlePlayTypeID playType)
    {
        Play(bundle, 1.0f);
    }

    /// <summary>Plays a sound at a world object (positional sound).</summary>
    public void PlayAt(AudioClip clip, GameObject at)
    {
        Play(clip);
    }

    /// <summary>Plays a sound at a HUD element.</summary>
    public void PlayAtGui(AudioClip clip, GameObject guiObject)
    {
        Play(clip);
    }
}
