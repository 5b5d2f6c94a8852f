/*
 * Logs "Scene Started" each time a scene finishes loading. It subscribes to
 * SceneManager.sceneLoaded while enabled and unsubscribes on disable, so the static event keeps no
 * reference to a disabled or destroyed component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour
{
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneStart;
    }

    private void OnSceneStart(Scene arg0, LoadSceneMode arg1)
    {
        Debug.Log("Scene Started");
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneStart;
    }
}
