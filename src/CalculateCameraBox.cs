/*
 * Sizes the BoxCollider2D on this camera's object to cover exactly the orthographic view. It runs
 * once at Start and again whenever CalculateBoxCollider is called, such as after a resolution
 * change.
 */
using UnityEngine;

public class CalculateCameraBox : MonoBehaviour
{
    private Camera cam;
    private BoxCollider2D camBox;

    private float sizeX;
    private float sizeY;
    private float ratio;

    private void Start()
    {
        cam = GetComponent<Camera>();
        camBox = GetComponent<BoxCollider2D>();
        CalculateBoxCollider();
    }
    

    public void CalculateBoxCollider()
    {
        sizeY = cam.orthographicSize * 2;
        // The float cast avoids integer division. For example, size 5 on a 1920x1080 screen gives
        // a height of 10 and a width of 10 × 1.777 ≈ 17.78.
        ratio = (float)Screen.width / Screen.height;
        sizeX = sizeY * ratio;
        camBox.size = new Vector2(sizeX, sizeY);
    }
}
