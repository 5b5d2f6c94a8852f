/*
 * Play fires the animator's Go trigger, and Go loads the WorldLevel scene through GameManager.
 */
using UnityEngine;

public class PressAnyKeyToStart : MonoBehaviour
{
    public Animator Animator;

    public void Play()
    {
        Animator.SetTrigger("Go");
    }


  
    public void Go()
    {        
        GameManager.GoToScene("WorldLevel",true);

    }
}
