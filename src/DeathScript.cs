/*
 * Starts a screen transition without loading anything, or reloads the active scene by its build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathScript : MonoBehaviour
{
    public void TransitionTrigger()
    {
        GameManager.current.TransitionManager.TransitionOnlyStart();
    }

    public void ReLoad()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
