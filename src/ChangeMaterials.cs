/*
 * Swaps the sprite's material to newMat and spawns the VFX prefab as a child.
 */
using UnityEngine;

public class ChangeMaterials : MonoBehaviour
{
    public Material newMat;
    public GameObject VFX;
    public void ChangeMatFriendly()
    {
        GetComponent<SpriteRenderer>().material = newMat;
        Instantiate(VFX,transform);
    }

}
