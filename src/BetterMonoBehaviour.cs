/*
 * Base class that routes Unity scene load and unload events to overridable hooks, but only while
 * the component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BetterMonoBehaviour : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneStart;
        SceneManager.sceneUnloaded += OnSceneEnd;
    }

    protected virtual void OnSceneEnd(Scene scene)
    {
        
    }


    protected virtual void OnSceneStart(Scene scene, LoadSceneMode mode)
    {   
        
    }

    protected virtual void OnDisable()
    {
        // Unsubscribing here stops a disabled or destroyed component from still receiving scene
        // events.
        SceneManager.sceneLoaded -= OnSceneStart;
        SceneManager.sceneUnloaded -= OnSceneEnd;

    }
}
