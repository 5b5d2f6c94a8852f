/*
 * Starts the "mystery" track when the menu starts; Update has an empty body.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    void Start()
    {
        AudioManager.current.ChangeTrack("mystery");
    }

    void Update()
    {
     
    }
}
