/*
 * Pressing C calls Crash. Crash uses iTween to add an xVal rotation (10 degrees by default) about
 * local x after delay and over animationDuration, then calls OnMovingCompleted on this object.
 */
using System.Collections;
using UnityEngine;

public class CrashCamera : MonoBehaviour
{
	private void Start()
	{
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            this.Crash();
        }
    }

    public void Crash()
	{
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("islocal", true);
		tweenArgs.Add("x", this.xVal);
		tweenArgs.Add("delay", this.delay);
		tweenArgs.Add("time", this.animationDuration);
		tweenArgs.Add("easetype", this.easeType);
		tweenArgs.Add("oncompletetarget", base.gameObject);
		tweenArgs.Add("oncomplete", "OnMovingCompleted");
        iTween.RotateAdd(base.gameObject, tweenArgs);
    }

    public float animationDuration = 1f;

    public float delay = 2f;

    public iTween.EaseType easeType;

    public float xVal = 10f;
}
