/*
 * Moves the object back and forth from its start position along an animation curve, repeating
 * every totalTime seconds.
 */
using UnityEngine;

public class CurveMove : MonoBehaviour
{
    float time;
    float normalizedTime;

    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    public float totalTime = 5;

    public Vector2 offset;

    Vector2 originalLocation;
    
    void Awake()
    {
        originalLocation = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // On the frame time resets to 0, normalizedTime keeps its last value, so the loop does not
        // jump.
        if (time <= totalTime)
        {
            time += Time.deltaTime;
            normalizedTime = time / totalTime;
        }
        else
        {
            time = 0;
        }
        // The offset is scaled by the curve. With offset (0, 2) and a curve value of 0.5, the
        // object sits 1 unit above its origin. The local z becomes 0.
        transform.localPosition = new Vector3(originalLocation.x+offset.x * curve.Evaluate(normalizedTime), originalLocation.y+ offset.y * curve.Evaluate(normalizedTime));
    }
}
