/*
 * Serializable music entry: title, clip, and the fade-in and fade-out durations and curves that
 * CrossfadeAudioManager applies.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Track
{
    public string title;
    public AudioClip clip;
    
    public float fadeInTime = 3f;
    public AnimationCurve fadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    
    public float fadeOutTime = 3f;
    public AnimationCurve fadeOutCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);

    /// <summary>
    /// An empty name falls back to clip.name, which needs a clip. With a non-empty name, clip may
    /// be null, as in the crossfader's "Null" placeholder.
    /// </summary>
    public Track(AudioClip clip, string name = "")
    {
        this.clip = clip;
        title = name;
        if (name == "")
        {
            title = clip.name;
        }
    }
}
