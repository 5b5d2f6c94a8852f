/*
 * Caches its own children and switches their activity whenever the reality switch fires. Loading
 * the WorldLevel scene does three things: it rebuilds the cache from the current children,
 * subscribes Change to RealitySwitcher.SwitchEvent, and applies the same state that Change(false)
 * gives. Disabling the component removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows or hides all children depending on the world: Real children are visible in
/// reality and hidden in the dream, and every other type does the opposite.
/// </summary>
public class AppearingObject : BetterMonoBehaviour
{
    public GameObject[] ApearingChildren;
    public AppearingType Type;

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "WorldLevel")
        {
            // Removing the handler before adding it keeps a single subscription when WorldLevel
            // loads again while this component stays enabled.
            RealitySwitcher.SwitchEvent -= Change;
            RealitySwitcher.SwitchEvent += Change;
            ApearingChildren = new GameObject[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                ApearingChildren[i] = transform.GetChild(i).gameObject;
                if (Type == AppearingType.Real)
                {
                    ApearingChildren[i].SetActive(true);
                }
                else
                {
                    ApearingChildren[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// A child ends up active when Type is Real and unreality is false, or when Type is not Real
    /// and unreality is true. For a Real object, Change(true) hides every cached child.
    /// </summary>
    public void Change(bool unreality)
    {
        foreach (GameObject child in ApearingChildren)
        {
            if (unreality)
            {
                if (Type == AppearingType.Real)
                {
                    child.SetActive(false);
                }
                else
                {
                    child.SetActive(true);
                }
            }
            else
            {
                if (Type == AppearingType.Real)
                {
                    child.SetActive(true);
                }
                else
                {
                    child.SetActive(false);
                }
            }
        }
    }
    private void OnDisable()
    {
        RealitySwitcher.SwitchEvent -= Change;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
