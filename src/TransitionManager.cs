/*
 * Drives the screen transition Animator through triggers. Level loads fire TriggerTransition, wait
 * transitionDelayTime seconds and then load the scene by name, while TransitionOnlyStart plays the
 * same trigger without loading. Both waits use scaled time, so a time scale of 0 holds them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TransitionManager : BetterMonoBehaviour
{
    public float transitionDelayTime = 0.5f;
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    protected override void OnSceneStart(Scene scene, LoadSceneMode mode)
    {
        base.OnSceneStart(scene, mode);
        animator.ResetTrigger("ResetTransition");

        // Reads the first clip on layer 0, so the controller must be playing a clip there when the
        // scene starts.
        if (animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "SceneTransition_in")
        {
            animator.SetTrigger("ResetTransition");
        }
    }


    public void LoadLevel(string sceneName)
    {
        StartCoroutine(DelayLoadLevel(sceneName));
    }
    public void LoadMenuFromPause(string sceneName)
    {
        StartCoroutine(DelayLoadLevel(sceneName));
    }

    public void TransitionOnlyStart()
    {
        StartCoroutine(TransitionOnly());
    }
    public void PauseMenuTransition()
    {
        animator.SetTrigger("TriggerPause");
    }
    public void PauseMenuTransitionBack()
    {
        animator.SetTrigger("ResetPause");
    }
    IEnumerator DelayLoadLevel(string sceneName)
    {
        animator.SetTrigger("TriggerTransition");
        yield return new WaitForSeconds(transitionDelayTime);

        SceneManager.LoadScene(sceneName);

        // LoadScene completes in a later frame, so this reset runs before the new scene replaces
        // the current one.
        animator.ResetTrigger("TriggerTransition");
    }

    IEnumerator TransitionOnly()
    {
        animator.SetTrigger("TriggerTransition");
        yield return new WaitForSeconds(transitionDelayTime);
        animator.ResetTrigger("TriggerTransition");
    }
}
