/*
 * AudioSource extension helpers that roll random playback settings from min/max ranges and copy
 * playback state from one source to another; the crossfader relies on the copy to hand a running
 * track over to a second source.
 */
using UnityEngine;

public static class AudioExtensions
{
    /// <summary>
    /// Each Vector2 is a (min, max) pair passed to the float Random.Range, which includes both
    /// ends, so (1, 1) always gives exactly 1. The start offset is written to time, in seconds.
    /// </summary>
    public static void ChangeVariance(this AudioSource src, Vector2 volumeVariance, Vector2 pitchVariance, Vector2 startOffsetVariance)
    {
        src.volume = Random.Range(volumeVariance.x, volumeVariance.y);
        src.pitch = Random.Range(pitchVariance.x, pitchVariance.y);
        src.time = Random.Range(startOffsetVariance.x, startOffsetVariance.y);
    }

    /// <summary>
    /// Copying time as well as clip means the target resumes at the same playback position once
    /// Play is called.
    /// </summary>
    public static void CopyOtherSource(this AudioSource src, AudioSource audioSource)
    {
        src.clip = audioSource.clip;
        src.volume = audioSource.volume;
        src.loop = audioSource.loop;
        src.pitch = audioSource.pitch;
        src.time = audioSource.time;
        src.outputAudioMixerGroup = audioSource.outputAudioMixerGroup;
    }
}
