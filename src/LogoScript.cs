/*
 * Plays the logo sound effect and loads the scene at the next build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScript : MonoBehaviour
{
    public void PlaySfx()
    {
        AudioManager.current.PlaySFX("lorravosfx");
    }

    public void GoNext()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
