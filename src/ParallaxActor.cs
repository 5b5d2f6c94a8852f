/*
 * Moves a background layer horizontally by a fraction of the camera's x position. When the camera
 * outruns the layer, its anchor shifts by one length, so the layer repeats.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ParallaxActor : BetterMonoBehaviour
{
    public float lenght;
    public float startpos;
    public GameObject cam;
    public float parallaxEffect;
    public float CameraMoveY;

    protected override void OnEnable()
    {
        base.OnEnable();
        cam = Camera.main.gameObject;
        startpos = transform.position.x;
    }
    protected override void OnSceneStart(Scene scene, LoadSceneMode mode)
    {
        cam = Camera.main.gameObject;
        startpos = transform.position.x;
    }
    void Start()
    {
        cam = Camera.main.gameObject;
        startpos = transform.position.x;
    }
    void FixedUpdate()
    {
        if (cam != null)
        {
            // With parallaxEffect 0.5, lenght 20, startpos 0 and camera x 42, the layer sits at 21
            // and temp is 21. Since 21 passes 20, startpos becomes 20, and the next step places
            // the layer at 41.
            float temp = cam.transform.position.x * (1 - parallaxEffect);
            float distance = cam.transform.position.x * parallaxEffect;

            transform.position = new Vector3(startpos + distance, transform.position.y, transform.position.z);
            if (temp > startpos + lenght) startpos += lenght;
            else if (temp < startpos - lenght) startpos -= lenght;
        }
    }
}
