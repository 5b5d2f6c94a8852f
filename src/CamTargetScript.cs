/*
 * Camera-zone marker: while the player touches it, it switches the shared CameraPoints index to
 * this zone's level and retargets the camera.
 */
using UnityEngine;

public class CamTargetScript : MonoBehaviour
{
    int level;
    private void Start()
    {
        // The parent must be named with an integer, or int.Parse throws; a parent named "3" gives
        // level 2.
        level = int.Parse(transform.parent.name) -1 ;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // The camera is only retargeted on a change, so staying in the zone does not call
            // ChangeCamTarget every physics step.
            if (CameraPoints.current.currentIndex!= level)
            {
                CameraPoints.current.currentIndex = level;
                CameraPoints.current.ChangeCamTarget();
            }

        }
    }
    /// <summary>
    /// Same check for trigger colliders, so the zone works with either collider mode.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (CameraPoints.current.currentIndex != level)
            {
                CameraPoints.current.currentIndex = level;
                CameraPoints.current.ChangeCamTarget();
            }

        }
    }
}
