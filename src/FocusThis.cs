/*
 * Asks FocusManager to give gamepad focus to this object each time a level finishes loading.
 */
using UnityEngine;

public class FocusThis : MonoBehaviour
{
    private void OnLevelWasLoaded(int level)
    {
        FocusManager.current.FocusThis(gameObject);
    }

}
