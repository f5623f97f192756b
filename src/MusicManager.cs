using UnityEngine;

/// <summary>Plays the music track of where the player is: the world map, the camp, an event or a level.</summary>
public class MusicManager : Singleton<MusicManager>
{
    public string CurrentTrack = string.Empty;

    void Awake()
    {
        // The music carries on across scene changes.
        DontDestroyOnLoad(gameObject);
    }

    public void StartTrack()
    {
        string track;
        if (Game.InAHomeArea)
        {
            track = "Music_Camp";
        }
        else if (Game.InAnEventArea)
        {
            track = "Music_Event";
        }
        else if (Game.InAwayLevel)
        {
            track = "Music_Level";
        }
        else
        {
            track = "Music_WorldMap";
        }

        if (track == CurrentTrack)
        {
            return;
        }
        CurrentTrack = track;
        Debug.Log("[Music] " + track);
    }
}
