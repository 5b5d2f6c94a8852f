/*
 * Keeps its object across scene loads when active is true at Awake. When a scene ends, it destroys
 * its children if includeChildren is false and destroys itself if active is false.
 */
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyOnLoad : MarkedUpMonoBehaviour
{
    public bool active = true;
    public bool includeChildren = true;

    private void Awake()
    {
        if (active)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    protected override void OnSceneEnd(Scene scene)
    {
        base.OnSceneEnd(scene);
        if (!includeChildren)
        {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // the transform does not disturb the loop.
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
        }

        if (!active)
        {
            Destroy(gameObject);
        }
            
    }
}
