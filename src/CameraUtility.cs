/*
 * Keeps a single main camera when this object is enabled. If another camera is already
 * Camera.main, this camera's parent object is destroyed; if none exists, this camera becomes
 * current. CalculateCameraCollider forwards to CalculateCameraBox on the same object.
 */
using UnityEngine;

public class CameraUtility : BetterMonoBehaviour
{
    
    protected override void OnSceneStart(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
    }

    protected override void OnEnable()
    {
        CheckForDuplicateCameras();
        base.OnEnable();
    }


    private void CheckForDuplicateCameras()
    {
        // Camera.main is the first enabled camera tagged MainCamera. The check runs before
        // base.OnEnable so a duplicate is removed before any scene hooks are registered.
        if (Camera.main != this.GetComponent<Camera>())
        {
            if(Camera.main != null)
            {
                Debug.LogWarning("There are multiple main cameras in the scene, removing unnecessary ones");
                // This destroys the whole parent object, not just the camera component, so this
                // object must have a parent.
                Destroy(transform.parent.gameObject);
            }
            else
            {
                Camera.SetupCurrent(GetComponent<Camera>());
            }
        }
    }



    public void CalculateCameraCollider()
    {
        GetComponent<CalculateCameraBox>().CalculateBoxCollider();
    }
}
