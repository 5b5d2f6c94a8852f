/*
 * Holds the scene flow for the game. GoToScene loads a scene through the TransitionManager when
 * one is assigned, and otherwise loads it directly. On each scene start it raises a static event
 * chosen by scene name and resets the effect volumes. The Init scene fires onInit and at once
 * loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameManager : MarkedUpMonoBehaviour
{
    public static GameManager current;
    public static Core.SimpleEvent onWorldLoaded;
    public static Core.SimpleEvent onMenuLoaded;
    public static Core.SimpleEvent onInit;
    public TransitionManager TransitionManager;


    public static void GoToScene(string sceneName, bool transition = true)
    {
        // GoToScene reads current, so OnEnable must have run first; passing false for transition,
        // or having no TransitionManager, loads the scene without a transition.
        if (transition && current.TransitionManager != null)
        {
            current.TransitionManager.LoadLevel(sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    void Awake()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 1;
    }

    protected override void OnEnable()
    {
        current = this;
        base.OnEnable();
    }

    protected override void OnSceneStart(Scene scene, LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
        if (scene.name == "Init")
        {
            onInit?.Invoke();
            // The next scene is the one after Init in build order, so with Init at index 0, index
            // 1 loads.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else if (scene.name == "WorldLevel")
        {
            onWorldLoaded?.Invoke();
        }
        else if (scene.name == "Menu")
        {
            onMenuLoaded?.Invoke();
        }

        // Volumes are reset after the scene-specific event, on every scene start including unnamed
        // cases.
        Effects.current.NullVolumes();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
