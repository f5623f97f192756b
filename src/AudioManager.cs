using UnityEngine;

/// <summary>
/// Plays the game's sound effects. Each SFX member is a named clip; playing one leaves
/// "[Audio] name" in the log.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public AudioClip SFX_Bundle_EzraAppear_Fireworks = Clip("SFX_Bundle_EzraAppear_Fireworks");
    public AudioClip SFX_Bundle_EzraHappy = Clip("SFX_Bundle_EzraHappy");
    public AudioClip SFX_Bundle_PageFlipSound = Clip("SFX_Bundle_PageFlipSound");
    public AudioClip SFX_Bundle_ZomblinTowerDamaged = Clip("SFX_Bundle_ZomblinTowerDamaged");
    public AudioClip SFX_CampNodeHeal = Clip("SFX_CampNodeHeal");
    public AudioClip SFX_Celebrate_CampUnlocked = Clip("SFX_Celebrate_CampUnlocked");
    public AudioClip SFX_Celebrate_KalaSaved = Clip("SFX_Celebrate_KalaSaved");
    public AudioClip SFX_Celebrate_LevelRewardsUnlocked = Clip("SFX_Celebrate_LevelRewardsUnlocked");
    public AudioClip SFX_Celebrate_QuestsUnlocked = Clip("SFX_Celebrate_QuestsUnlocked");
    public AudioClip SFX_Friend_AddFriend = Clip("SFX_Friend_AddFriend");
    public AudioClip SFX_Friend_MapToggleGroupExpand = Clip("SFX_Friend_MapToggleGroupExpand");
    public AudioClip SFX_Friend_Profile_ProfanityFound = Clip("SFX_Friend_Profile_ProfanityFound");
    public AudioClip SFX_Friend_Profile_Save = Clip("SFX_Friend_Profile_Save");
    public AudioClip SFX_Friend_Profile_SelectPortrait = Clip("SFX_Friend_Profile_SelectPortrait");
    public AudioClip SFX_Friend_SearchTriggered = Clip("SFX_Friend_SearchTriggered");
    public AudioClip SFX_Friend_Search_X = Clip("SFX_Friend_Search_X");
    public AudioClip SFX_Friend_SocialDragonGet = Clip("SFX_Friend_SocialDragonGet");
    public AudioClip SFX_Friend_SocialDragonProgress = Clip("SFX_Friend_SocialDragonProgress");
    public AudioClip SFX_Friend_TapInvite = Clip("SFX_Friend_TapInvite");
    public AudioClip SFX_Friend_TextEntryCharacter = Clip("SFX_Friend_TextEntryCharacter");
    public AudioClip SFX_GotLevelProgressReward = Clip("SFX_GotLevelProgressReward");
    public AudioClip SFX_HomeStarCountIncreased = Clip("SFX_HomeStarCountIncreased");
    public AudioClip SFX_JustDiscoveredItem = Clip("SFX_JustDiscoveredItem");
    public AudioClip SFX_Moon_GachaHit = Clip("SFX_Moon_GachaHit");
    public AudioClip SFX_OptionToggleOff = Clip("SFX_OptionToggleOff");
    public AudioClip SFX_OptionToggleOn = Clip("SFX_OptionToggleOn");
    public AudioClip SFX_QuestComplete = Clip("SFX_QuestComplete");
    public AudioClip SFX_QuestProgressed = Clip("SFX_QuestProgressed");
    public AudioClip SFX_SelectSecretLevel = Clip("SFX_SelectSecretLevel");
    public AudioClip SFX_ShowChallengeRewards = Clip("SFX_ShowChallengeRewards");
    public AudioClip SFX_StarImpact = Clip("SFX_StarImpact");
    public AudioClip SFX_WorldLevelUnlock = Clip("SFX_WorldLevelUnlock");
    public AudioClip SFX_ZomblinTowerHitByEnergyFull = Clip("SFX_ZomblinTowerHitByEnergyFull");
    public AudioClip SFX_ZomblinTowerTappedByPlayer_Overlay1 = Clip("SFX_ZomblinTowerTappedByPlayer_Overlay1");

    AudioClip m_dialogClosed = Clip("SFX_DialogClosed");

    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    void Awake()
    {
        // One sound player for the whole run: it outlives scene changes.
        DontDestroyOnLoad(gameObject);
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

    /// <summary>
    /// A bundle holds the variations of one sound; each play picks one of them.
    /// </summary>
    public void Play(AudioClip bundle, BundlePlayTypeID playType)
    {
        Play(bundle, 1.0f);
    }

    /// <summary>
    /// Plays a sound at a world object (positional sound).
    /// </summary>
    public void PlayAt(AudioClip clip, GameObject at, float volume = 1.0f)
    {
        Play(clip, volume);
    }

    /// <summary>
    /// Plays a sound at a HUD element.
    /// </summary>
    public void PlayAtGui(AudioClip clip, GameObject guiObject, float volume = 1.0f)
    {
        Play(clip, volume);
    }
}
