/*
 * Wraps scene changes, audio, screen shake, quitting and a save reset as public methods with at
 * most one simple parameter. That shape lets them be wired to UnityEvents in the inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class UsefulMethodsForUnityEvents : MonoBehaviour
{
    public void GoToScene(string sceneName)
    {
        GameManager.GoToScene(sceneName, true);
    }

    public void PlaySFX(string sfx)
    {
        AudioManager.current.PlaySFX(sfx);
    }

    public void MuteAudio(string mute)
    {
        // Only the exact string "True" mutes; "true" or any other text unmutes.
        if (mute == "True")
        {
            AudioManager.current.Mute(true);
        }
        else
        {
            AudioManager.current.Mute(false);
        }
    }

    public void ShakeScreen(float time)
    {
        Effects.current.ScreenShake(time,3,0.3f);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ResetData()
    {
        // This wipes every PlayerPrefs key, not just those written by SaveSystem.
        SaveSystem.DeleteAll();
        
    }
}
