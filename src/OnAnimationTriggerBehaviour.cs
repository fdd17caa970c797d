using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays an animator state and reports back once it has had time to finish.
/// </summary>
public class OnAnimationTriggerBehaviour : BaseMonoBehaviour
{
    [SerializeField] private Animator animator;

    /// <summary>
    /// How long a played state runs before onFinished is called.
    /// </summary>
    [SerializeField] private float animationTime = 1.5f;

    /// <summary>
    /// Playing a new state drops the callback of the one before, so an Idle loop never reports.
    /// </summary>
    public void Show(string state, Action onFinished)
    {
        base.Show();

        StopAllCoroutines();

        animator.Play(state);

        StartCoroutine(AnimationRoutine(onFinished));
    }

    private IEnumerator AnimationRoutine(Action onFinished)
    {
        yield return new WaitForSeconds(animationTime);

        onFinished?.Invoke();
    }
}
