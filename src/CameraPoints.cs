/*
 * In the WorldLevel scene, builds the Cinemachine path from every object tagged CameraPoint and
 * moves the tracked dolly to the saved point index. In other scenes it puts the dolly at path
 * position 0. SetUp runs both on enable and on scene start, and each run makes this the static
 * current instance.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CameraPoints : BetterMonoBehaviour
{
    public List<Transform> pointsForCamera;
    public CinemachineVirtualCamera vCam;
    public CinemachinePath cameraPath;
    public Transform Player;

    public int currentIndex;
    string activeScene;
    public float size;

    public static CameraPoints current;

    protected override void OnEnable()
    {
        base.OnEnable();
        SetUp(SceneManager.GetActiveScene().name);
    }

    protected override void OnSceneStart(Scene scene, LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
        SetUp(scene.name);
    }
    private void SetUp(string scene)
    {
        current = this;
        activeScene = scene;
        if (scene == "WorldLevel")
        {
            Player = GameObject.FindGameObjectWithTag("Player").transform;

            pointsForCamera.Clear();

            foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("CameraPoint").OrderBy(x => x.transform.position.x))
            {
                pointsForCamera.Add(gameObject.transform);
            }

            currentIndex = SaveSystem.GetInt("CameraPoint");

            var waypoints = new CinemachinePath.Waypoint[pointsForCamera.Count()];

            foreach (Transform point in pointsForCamera)
            {
                // Waypoint slots come from the object names, not from the x sort. Names must parse
                // as integers from 1 to the point count, and a repeated name leaves some slot at
                // its default zero position.
                int realIndex = int.Parse(point.gameObject.name) - 1;

                Debug.Log(realIndex.ToString() + "/" + pointsForCamera.Count().ToString());
                waypoints[realIndex].position = point.position;
            }
            Player = GameObject.FindGameObjectWithTag("Player").transform;

            cameraPath.m_Waypoints = waypoints;

            ChangeCamTarget();
        }
        else
        {
            vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition = 0;
        }
    }

    /// <summary>
    /// Saves currentIndex under CameraPoint and uses it as the dolly path position, so index 2
    /// lands on the waypoint named 3 when the dolly uses path units.
    /// </summary>
    public void ChangeCamTarget()
    {
        SaveSystem.SetInt("CameraPoint", currentIndex);
        vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition = currentIndex;
        Player.GetComponent<PlayerControllerCore>().SavePos(new Vector3());
        if (PlayerControllerCore.current.currentAnimation != states.Idle)
        {
            AudioManager.current.PlaySFX("woosh");
        }
        Debug.Log("Saved");
    }
}
