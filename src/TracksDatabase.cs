/*
 * Editor asset listing music tracks by title. OnValidate only checks for duplicate entries,
 * because UpdateTracks has an empty body. AudioManager resolves titles here with GetTrack.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "Tracks Database", menuName = "Audio/New Tracks Database")]
public class TracksDatabase : ScriptableObject
{
    public string tracksPath = "/Audio/Sounds/Tracks";
    [HideInInspector] public List<string> tracksIndividualPaths;
    public List<Track> tracks;
    
    void OnValidate()
    {
        UpdateTracks();
        // Track does not override Equals, so only the same instance listed twice counts. The
        // warning text says sounds even though it checks tracks.
        if (tracks.Count != tracks.Distinct().Count())
        {
            Debug.Log("<color=red>There are duplicates in " + name + "'s sounds. You might encounter problems</color>");
        }
    }
    
    public void UpdateTracks()
    {
    }

    bool DoIContainASound(AudioClip clip)
    {
        foreach (var track in tracks)
        {
            if (track.clip == clip)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Exact, case-sensitive title match over the whole list.
    /// </summary>
    public bool DoIContainASound(string id)
    {
        foreach (var track in tracks)
        {
            if (track.title == id)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns the first track with this title, or null. AudioManager.ChangeTrack passes that null
    /// on to the crossfader as a fade to silence.
    /// </summary>
    public Track GetTrack(string id)
    {
        if (DoIContainASound(id))
        {
            foreach (var track in tracks)
            {
                if (track.title == id)
                {
                    return track;
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }

}
