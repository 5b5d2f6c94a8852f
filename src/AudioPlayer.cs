/*
 * Reacts to reality switches by changing a mixer EQ parameter, and starts the main music track
 * when the world level loads with a saved camera point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioPlayer : BetterMonoBehaviour {

	AudioManager audio;
	public AudioMixerGroup music;

	void Awake()
    {
		audio = GetComponent<AudioManager>();
		// Subscribed to a static event, so the matching removal in OnDestroy keeps a destroyed
		// player from being called.
		RealitySwitcher.SwitchEvent += SwitchEvent;

	}

	void OnDestroy()
	{
		RealitySwitcher.SwitchEvent -= SwitchEvent;
	}

	void SwitchEvent(bool dream)
    {
		if (dream)
        {
			SetEQ(true);
        }
        else
        {
			SetEQ(false);
		}
    }

    /// <summary>
    /// In the world level, the main track starts only if the saved CameraPoint is not 0. The menu
    /// case does nothing here.
    /// </summary>
    protected override void OnSceneStart(Scene scene, LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
        switch (scene.name)
        {
            case "Menu":
                break;
			case "WorldLevel":
				if (SaveSystem.GetInt("CameraPoint") != 0)
				{
					audio.ChangeTrack("main");
				}
				break;
            
        }
    }

	/// <summary>
	/// Writes 300 to the exposed "EQ" parameter when lowpass is true, and 22000 otherwise.
	/// </summary>
	public void SetEQ(bool lowpass)
    {
		if (lowpass)
		{
			music.audioMixer.SetFloat("EQ", 300);
		}
		else
		{
			music.audioMixer.SetFloat("EQ", 22000); //let it back to normal
		}
	}


}
