using UnityEngine;

/// <summary>
/// The class is empty.
/// </summary>
public class Vase : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
