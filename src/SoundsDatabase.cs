/*
 * Editor asset listing sound effects by title. On every validation it drops entries whose clip is
 * empty and warns about duplicates. AudioManager looks sounds up here by title; lookups return the
 * first match in list order, or null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "Sounds Database", menuName = "Audio/New Sounds Database")]
public class SoundsDatabase : ScriptableObject
{
    public string soundsPath = "/Audio/Sounds/SFX";
    [HideInInspector] public List<string> soundsIndividualPaths;
    public List<Sound> sounds;

    void OnValidate()
    {
        UpdateSounds();
        // Sound does not override Equals, so Distinct counts two entries as duplicates only when
        // they are the same instance.
        if (sounds.Count != sounds.Distinct().Count())
        {
            Debug.Log("<color=red>There are duplicates in " + name + "'s sounds. You might encounter problems</color>");
        }
    }
    
    /// <summary>
    /// Indexes are collected in ascending order before removal. Each RemoveAt shifts later items
    /// left by one, so subtracting i corrects for them. Nulls at 1 and 4 lead to RemoveAt(1), then
    /// RemoveAt(3).
    /// </summary>
    public void UpdateSounds()
    {
        List<int> indexesToRemove = new List<int>();
        for (int i = 0; i < sounds.Count; i++)
        {
            if (sounds[i].clip == null)
            {
                indexesToRemove.Add(i);
            }
        }
        for (int i = 0; i < indexesToRemove.Count; i++)
        {
            sounds.RemoveAt(indexesToRemove[i]-i);
        }
    }

    /// <summary>
    /// The clip is compared with Unity's object equality, and the method returns on the first
    /// match.
    /// </summary>
    public bool DoIContainASound(AudioClip clip)
    {
        foreach (var sound in sounds)
        {
            if (sound.clip == clip)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Title matching is exact and case-sensitive.
    /// </summary>
    public bool DoIContainASound(string id)
    {
        foreach (var sound in sounds)
        {
            if (sound.title == id)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns the first sound with this title, or null when none matches.
    /// </summary>
    public Sound GetSound(string id)
    {
        if (DoIContainASound(id))
        {
            foreach (var sound in sounds)
            {
                if (sound.title == id)
                {
                    return sound;
                }
            }

            return null;
        }
        else
        {
            return null;
        }
    }
    
    public Sound GetSound(AudioClip clip)
    {
        if (DoIContainASound(clip))
        {
            foreach (var sound in sounds)
            {
                if (sound.clip == clip)
                {
                    return sound;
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
