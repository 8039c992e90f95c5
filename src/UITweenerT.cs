/*
 * The tween a WPanel plays when it shows or hides. Play starts it; after delay + duration of
 * unscaled time (UI tweens run while the game is paused) a Once tween sends callWhenFinished to
 * eventReceiver, which is how WPanel learns that its show or hide has finished. Concrete tweens
 * (position, scale, alpha) live on the prefabs; this base counts the time only.
 */
using UnityEngine;

public class UITweenerT : MonoBehaviour
{
    public enum Style
    {
        Once
    }

    public Style style = Style.Once;

    public float delay;

    public float duration = 1f;

    /// <summary>
    /// Name of the method called on eventReceiver when a Once tween ends.
    /// </summary>
    public string callWhenFinished;

    public GameObject eventReceiver;

    private bool mPlaying;

    private float mTime;

    public void Play(bool forward)
    {
        mPlaying = true;
        mTime = 0f;
        enabled = true;
    }

    /// <summary>
    /// Goes back to the start of the current direction and keeps playing.
    /// </summary>
    public void ResetToBeginning()
    {
        mTime = 0f;
    }

    void Update()
    {
        if (!mPlaying)
        {
            return;
        }

        mTime += Time.unscaledDeltaTime;
        if (mTime >= delay + duration)
        {
            mPlaying = false;
            if (style == Style.Once && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
