/*
 * Serializable settings for one sound effect: clip, loop flag, and (min, max) ranges for start
 * offset, pitch and volume.
 */
using System;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

[Serializable]
public class Sound
{
    [HideInInspector] public string title;
    public AudioClip clip;
    public bool loop;
    
    /// <summary>
    /// Each Vector2 is a (min, max) range that ChangeVariance samples each time the sound is
    /// played.
    /// </summary>
    [MinMaxSlider(0.0f,1.0f)] public Vector2 startOffset = new Vector2(0.0f, 0);
    [MinMaxSlider(-3.0f,3.0f)] public Vector2 pitchVariance = new Vector2(0.0f, 0);
    [MinMaxSlider(0,1)] public Vector2 volume = new Vector2(1f, 1f);

    /// <summary>
    /// clip must be non-null because the title is taken from its name. Fixed volume and pitch
    /// values become zero-width ranges.
    /// </summary>
    public Sound(AudioClip clip, float volume = 1, float pitch = 1, bool loop = false)
    {
        this.clip = clip;
        title = clip.name;
        this.volume = new Vector2(volume, volume);
        this.pitchVariance = new Vector2(pitch, pitch);
        this.loop = loop;
    }

    /// <summary>
    /// The loop flag is stored as 1 or 0, because the dictionary holds only floats.
    /// </summary>
    public Dictionary<string, float> GetValues()
    {
        Dictionary<string, float> dict = new Dictionary<string, float>();
        dict.Add("PitchMin", pitchVariance.x);
        dict.Add("PitchMax", pitchVariance.y);
        dict.Add("VolumeMin", volume.x);
        dict.Add("VolumeMax", volume.y);
        dict.Add("Loop", Convert.ToInt32(loop));
        return dict;
    }

    void test()
    {
    }
}
