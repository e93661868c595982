using System.Collections;
using UnityEngine;

/// <summary>
/// Plays an animation on the object's Animator and reports when it has run its length.
/// </summary>
public class AnimationEntity : MonoBehaviour
{
    public delegate void OnAnimationFinishDelegate(AnimationEntity animationEntity);

    // Seconds that an animation plays.
    public float length = 0.5f;

    /// <summary>
    /// With ignoreTimeScale the length is counted in real time, so it ends while time is frozen.
    /// </summary>
    public void Play(string animationName, OnAnimationFinishDelegate onFinish, bool ignoreTimeScale)
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.Play(animationName);
        }
        StartCoroutine(WaitForEnd(onFinish, ignoreTimeScale));
    }

    private IEnumerator WaitForEnd(OnAnimationFinishDelegate onFinish, bool ignoreTimeScale)
    {
        for (float t = 0f; t < length; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            yield return null;
        }
        if (onFinish != null)
        {
            onFinish(this);
        }
    }
}
