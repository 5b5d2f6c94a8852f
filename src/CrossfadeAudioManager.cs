/*
 * Crossfades music between two AudioSources. SetNewTrack moves the playing state onto
 * FadeOutSource and starts the new clip on FadeInSource. Every frame, Update drives both volumes
 * along the current track's curves.
 */
using UnityEngine;

public class CrossfadeAudioManager : MonoBehaviour
{
    public AudioSource FadeInSource;
    public AudioSource FadeOutSource;

    private float timeInFadeIn;
    private float timeInFadeOut;
    public Track currentTrack;

    public float silenceTime;
    public AnimationCurve silenceCurve = AnimationCurve.EaseInOut(0,1,1,0);
    
    private float tempVolumeIn;
    private float tempVolumeOut;
    
    private float timeInSilence;

    /// <summary>
    /// loop is applied even when the track is unchanged. Passing the current track again does not
    /// restart it.
    /// </summary>
    public void SetNewTrack(Track track, bool loop = true)
    {
        FadeInSource.loop = loop;

        if (track != currentTrack)
        {
                if (track != null)
                {
                    currentTrack = track;
                    if (FadeOutSource != null)
                    {
                        // The outgoing music is copied together with its playback position, so it
                        // keeps playing from the same point while it fades out.
                        FadeOutSource.CopyOtherSource(FadeInSource);
                        FadeOutSource.Play();
                        timeInFadeOut = 0;
                    }
                    
                    FadeInSource.clip = track.clip;
                    FadeInSource.Play();
                    timeInFadeIn = 0;
                }
                else
                {
                    // A new placeholder object each time, so a second null request still differs
                    // from currentTrack and replays the fade-out.
                    currentTrack = new Track(null, "Null");
                    
                    
                    if (FadeOutSource != null)
                    {
                        FadeOutSource.CopyOtherSource(FadeInSource);
                        FadeOutSource.Play();
                        timeInFadeOut = 0;
                    }
                    
                    FadeInSource.clip = null;
                    FadeInSource.Play();
                    timeInFadeIn = 0;
                }
                
        }
    }

    /// <summary>
    /// Both fades use the timings and curves of the track passed in, which is the incoming one. At
    /// 60 fps with fadeInTime 3, progress grows about 0.0056 per frame and passes 1 after roughly 3
    /// seconds. After that the last volume stays.
    /// </summary>
    public void Fade(Track track)
    {
        if(timeInFadeIn <= 1 && FadeInSource != null){
            timeInFadeIn += Time.deltaTime / track.fadeInTime;
            FadeInSource.volume = track.fadeInCurve.Evaluate(timeInFadeIn);
        }

        if(timeInFadeOut <= 1 && FadeOutSource != null){
            timeInFadeOut += Time.deltaTime / track.fadeOutTime;
           FadeOutSource.volume = track.fadeOutCurve.Evaluate(timeInFadeOut);
        }
    }

    private void Update()
    {
        if (currentTrack != null)
        {
            Fade(currentTrack);
        }
    }
}
