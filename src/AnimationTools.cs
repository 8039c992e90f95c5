/*
 * Drives the Animator on the same object by parameter name. The animation clip calls
 * OnAnimationEnd through an animation event at its end, which runs onAnimationEnd.
 */
using System;
using UnityEngine;

public class AnimationTools : MonoBehaviour
{
    public Action onAnimationEnd;

    public void Trigger(string name)
    {
        GetComponent<Animator>().SetTrigger(name);
    }

    public void Trigger(string name, bool value)
    {
        GetComponent<Animator>().SetBool(name, value);
    }

    /// <summary>
    /// Called by the animation event at the end of the clip.
    /// </summary>
    public void OnAnimationEnd()
    {
        if (onAnimationEnd != null)
        {
            onAnimationEnd();
        }
    }
}
