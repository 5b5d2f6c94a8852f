/*
 * Returns null for both database lookups, and its clip playing and stopping methods have empty
 * bodies.
 */
using UnityEngine;

public static class AudioEditorUtility
{
    public static SoundsDatabase GetSoundDatabase()
    {
        return null;
    }
    
    public static TracksDatabase GetTracksDatabase()
    {
        return null;
    }

    public static void PlayClip(AudioClip clip)
    {
    }


    public static void StopAllClips()
    {
    }
    
}
