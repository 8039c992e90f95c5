/*
 * Scales the object to (1,1,1) with iTween after a delay. Start runs this with no fade. Show can
 * also tween a value between 0 and 1 that is sent to an OnFade method on every update.
 */
using UnityEngine;
using System.Collections;

public class UISpread : MonoBehaviour
{
    public float delay = 0;
    public float animationDuration = 3f;

    // Use this for initialization
    void Start()
    {
        Show(delay, true, AlphaTweenType.None);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show(float delay, bool goOutWhenFinished, AlphaTweenType att)
    {
        Hashtable hash = new Hashtable();
        hash.Add("scale", new Vector3(1f, 1f, 1f));
        hash.Add("delay", delay);
        hash.Add("time", animationDuration);
        hash.Add("easetype", iTween.EaseType.easeInSine);
        // The scale and fade tweens share the same delay and duration, so they run in step.
        iTween.ScaleTo(gameObject, hash);

        if (att != AlphaTweenType.None)
        {
            Hashtable fadeArgs = new Hashtable();
            fadeArgs.Add("easetype", iTween.EaseType.easeInSine);
            // ToOne fades from 0 to 1; any other non-None type fades from 1 to 0.
            fadeArgs.Add("from", (att == AlphaTweenType.ToOne) ? 0 : 1);
            fadeArgs.Add("to", (att == AlphaTweenType.ToOne) ? 1 : 0);
            fadeArgs.Add("delay", delay);
            fadeArgs.Add("time", animationDuration);
            fadeArgs.Add("onupdatetarget", gameObject);
            fadeArgs.Add("onupdate", "OnFade");
            iTween.ValueTo(gameObject, fadeArgs);
        }
    }
}
