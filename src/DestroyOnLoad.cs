/*
 * Destroys its own GameObject as soon as it wakes or is enabled, so the object never stays in a
 * running scene.
 */
using UnityEngine;

public class DestroyOnLoad : MonoBehaviour
{
    private void OnEnable()
    {
        Destroy(this.gameObject);
    }

    private void Awake()
    {
        Destroy(this.gameObject);
    }
}
