/*
 * Static facade that forwards play requests to the AudioManager registered by SceneStart.
 * AudioManager calls SceneStart on every scene load, so the stored reference follows the newest
 * scene's manager. Until the first registration, every call quietly does nothing. The array
 * overloads play one of the given names at random.
 */
using System;
using UnityEngine;

public static class AudioUtility
{
    private static AudioManager AudioManager;

    public static void SceneStart(AudioManager audioManager)
    {
        AudioManager = audioManager;
    }

    public static void PlaySFX(String _name)
    {
        if (AudioManager != null)
        {
            AudioManager.PlaySFX(_name);
        }
    }
    
    public static void PlaySFX(String _name, Transform position)
    {
        if (AudioManager != null)
        {
            AudioManager.PlaySFX(_name, position);
        }
    }
    
    /// <summary>
    /// Forwards to PlaySFXRandom, so a single name is picked from the array.
    /// </summary>
    public static void PlaySFX(String[] _name)
    {
        if (AudioManager != null)
        {
            AudioManager.PlaySFXRandom(_name);
        }
    }
    public static void PlaySFX(String[] _name, Transform position)
    {
        if (AudioManager != null)
        {
            AudioManager.PlaySFXRandom(_name, position);
        }
    }


    public static void PlayTrack(string _name)
    {
        if (AudioManager != null)
        {
            AudioManager.ChangeTrack(_name);
        }
    }
}
