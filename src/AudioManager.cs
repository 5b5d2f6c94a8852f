/*
 * Scene-level entry point for audio. It registers itself in the static current field and hands
 * itself to AudioUtility after every scene load. One-shot effects are looked up by title in a
 * SoundsDatabase. Each one gets a fresh AudioSource component that is tracked in
 * currentlyPlayingSources and removed after the clip's length. Music requests are resolved by
 * title in a TracksDatabase and passed to CrossfadeAudioManager, which does the actual fading.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

// This is the main class that deals with audio management. Use it to call any audio effects
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Reassigned in Awake, OnEnable and on focus, so it points at whichever instance ran one of
    /// these most recently.
    /// </summary>
    public static AudioManager current;

    public AudioMixerGroup SFXMixerGroup;
    public AudioMixerGroup MixerGroup;
    
    public TracksDatabase tracks;
    
    public SoundsDatabase sounds;
    [SerializeField] private CrossfadeAudioManager CrossfadeAudioManager;
    [SerializeField] private AudioSource ambienceSource;

    /// <summary>
    /// Created lazily by SafePlaySound or StopSFX, so it is null until the first effect is played
    /// or stopped.
    /// </summary>
    private List<AudioSource> currentlyPlayingSources;

    /// <summary>
    /// Mixer levels read at Awake; Mute(false) writes them back.
    /// </summary>
    private float tempMusicVolume;
    private float tempSFXVolume;
    
    public Track currentTrack;
    public Track currentAmbience;
    public List<string> trackTitles;

    /// <summary>
    /// Caches the exposed mixer parameters before anything can mute, so unmuting restores the
    /// levels the mixer started with.
    /// </summary>
    void Awake()
    {
        current = this;
        MixerGroup.audioMixer.GetFloat("MusicVolume", out tempMusicVolume);
        MixerGroup.audioMixer.GetFloat("EffectsVolume", out tempSFXVolume);
    }

    /// <summary>
    /// The sceneLoaded subscription is paired with the removal in OnDisable, so a disabled manager
    /// stops re-registering itself with AudioUtility.
    /// </summary>
    private void OnEnable()
    {
        current = this;
        SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        current = this;
    }

    /// <summary>
    /// Appends every track title on each validation pass without clearing trackTitles first.
    /// </summary>
    private void OnValidate()
    {
        foreach (var track in tracks.tracks)
        {
            trackTitles.Add(track.title);
        }
    }


    private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        AudioUtility.SceneStart(this);
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
    }

    private void Start()
    {
    }

    /// <summary>
    /// -80 dB is the bottom of the audio mixer's volume range, so both groups go silent.
    /// </summary>
    public void Mute(bool mute)
    {
        if (mute)
        {
            MixerGroup.audioMixer.SetFloat("MusicVolume", -80);
            MixerGroup.audioMixer.SetFloat("EffectsVolume", -80);
        }
        else
        {
            MixerGroup.audioMixer.SetFloat("MusicVolume", tempMusicVolume);
            MixerGroup.audioMixer.SetFloat("EffectsVolume", tempSFXVolume);
        }
    }

    /// <summary>
    /// The "is { }" pattern is true for any non-null Sound.
    /// </summary>
    public bool CheckIfExists(string soundName)
    {
        if (sounds.GetSound(soundName) is { })
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fails on the first missing name. An empty array passes, because the loop never runs.
    /// </summary>
    public bool CheckIfExists(string[] soundNames)
    {
        for (int i = 0; i < soundNames.Length; i++)
        {
            if (sounds.GetSound(soundNames[i]) == null)
            {
                return false;
            }
        }
        return true;
    }

    #region SFX

    /// <summary>
    /// Does nothing when the title is not in the database.
    /// </summary>
    public void PlaySFX(string soundName)
    {
        if (CheckIfExists(soundName))
        {
            Sound sound = sounds.GetSound(soundName);
            // A new component per call lets overlapping effects play without cutting each other
            // off.
            AudioSource dummy = gameObject.AddComponent<AudioSource>();
            if (dummy != null)
            {
                SafePlaySound(sound, dummy);
            }
        }
    }

    /// <summary>
    /// The source is registered before playback so StopSFX can find it. Its volume, pitch and start
    /// offset are re-rolled from the Sound's ranges, and it is routed to the SFX mixer group.
    /// </summary>
    private void SafePlaySound(Sound sound, AudioSource audioSource)
    {
        if (currentlyPlayingSources is null)
        {
            currentlyPlayingSources = new List<AudioSource>();
        }
        currentlyPlayingSources.Add(audioSource);
        audioSource.clip = sound.clip;
        audioSource.ChangeVariance(sound.volume, sound.pitchVariance, sound.startOffset); 
        audioSource.outputAudioMixerGroup = SFXMixerGroup;
        audioSource.Play();
        // Not awaited, so playback continues while the component waits to be removed after
        // clip.length seconds.
        SafeDestroy(audioSource, sound.clip.length);
    }

    /// <summary>
    /// async void: the caller cannot await it, and the Task.Delay wait runs in real time,
    /// unaffected by Time.timeScale.
    /// </summary>
    public async void SafeDestroy(AudioSource audioSource, float t)
    {
        await Task.Delay(TimeSpan.FromSeconds(t));
        currentlyPlayingSources.Remove(audioSource);
        // Destroy is not allowed outside play mode, so the editor path uses DestroyImmediate.
        if (Application.isPlaying){ //runtime
            Destroy(audioSource);
        }else //editor
        {
            DestroyImmediate(audioSource);
        }
    }

    /// <summary>
    /// Matches on the AudioClip's asset name, which may differ from the Sound's title used by
    /// PlaySFX.
    /// </summary>
    public void StopSFX(string clipName)
    {
        if (currentlyPlayingSources is null)
        {
            currentlyPlayingSources = new List<AudioSource>();
        }      
        foreach (var source in currentlyPlayingSources)
        {
            // Unity's overloaded == treats already-destroyed components as null, so they are
            // skipped.
            if (source != null && source.clip.name == clipName)
            {
                source.Stop();
                // Destroy is deferred to the end of the frame, so the list is not modified during
                // the foreach. The entry is removed later by its pending SafeDestroy.
                Destroy(source);
            }
        }
    }
    
    public void PlaySFX(string soundName, Transform position)
    {
        if (CheckIfExists(soundName))
        {
            Sound sound = sounds.GetSound(soundName);
            // The source is added to the given object, so it lives on that object's GameObject
            // rather than on the manager.
            AudioSource dummy = position.gameObject.AddComponent<AudioSource>();
            if (dummy != null)
            {
                SafePlaySound(sound, dummy);
            }
        }
    }
    /// <summary>
    /// Plays only if every name exists, then picks one at random.
    /// </summary>
    public void PlaySFXRandom(string[] soundNames)
    {
        if (CheckIfExists(soundNames))
        {
            // The integer Random.Range excludes its max, so two names give index 0 or 1.
            Sound sound = sounds.GetSound(soundNames[Random.Range(0, soundNames.Length)]);
            AudioSource dummy = gameObject.AddComponent<AudioSource>();
            if (dummy != null)
            {
                SafePlaySound(sound, dummy);
            }
        }
    }
    public void PlaySFXRandom(string[] soundNames, Transform position)
    {
        if (CheckIfExists(soundNames))
        {
            Sound sound = sounds.GetSound(soundNames[Random.Range(0, soundNames.Length)]);
            AudioSource dummy = position.gameObject.AddComponent<AudioSource>();
            if (dummy != null)
            {
                SafePlaySound(sound, dummy);
            }
        }
    }
    #endregion

    #region Music

    /// <summary>
    /// Both branches of partOfAQueue pass the same arguments, and length is never read.
    /// </summary>
    public void ChangeTrack(string trackname, float length = -1, bool partOfAQueue = false)
    {
       
        if (tracks.GetTrack(trackname) is { })
        {
            if (partOfAQueue)
            {
                CrossfadeAudioManager.SetNewTrack(tracks.GetTrack(trackname), true);
            }
            else
            {
                CrossfadeAudioManager.SetNewTrack(tracks.GetTrack(trackname), true);
            }
        }
        else{
            // An unknown title becomes a null track, which the crossfader turns into a fade to
            // silence.
            CrossfadeAudioManager.SetNewTrack(null, true);
        }
    }
    
    #endregion
    
}
