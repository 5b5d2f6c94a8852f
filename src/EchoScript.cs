using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EchoScript : MonoBehaviour
{
    public float spawnInterval;
    public GameObject echoGameObject;
    public bool spawning;
    Coroutine spawnRoutine;

    /// <summary>
    /// Each call stops the stored coroutine before it starts a new one, so only one spawns echoes.
    /// </summary>
    public void Enable()
    {
        Disable();
        spawning = true;
        spawnRoutine = StartCoroutine(EchoSpawning());
    }
    public void Disable()
    {
        spawning = false;
        if (spawnRoutine != null)
        {
            StopCoroutine(spawnRoutine);
            spawnRoutine = null;
        }
    }

    IEnumerator EchoSpawning()
    {
        Debug.Log("Echo started...");
        while (spawning)
        {
            // Each echo is spawned detached so it stays where it was made instead of following the
            // spawner.
            GameObject echo = Instantiate(echoGameObject, transform.position, Quaternion.identity);
            echo.transform.parent = null;
            yield return new WaitForSeconds(spawnInterval);
        }
    }
}
