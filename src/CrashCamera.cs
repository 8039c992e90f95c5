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
		Hashtable hashtable = new Hashtable();
		hashtable.Add("islocal", true);
		hashtable.Add("x", this.xVal);
		hashtable.Add("delay", this.delay);
		hashtable.Add("time", this.animationDuration);
		hashtable.Add("easetype", this.easeType);
		hashtable.Add("oncompletetarget", base.gameObject);
		hashtable.Add("oncomplete", "OnMovingCompleted");
        iTween.RotateAdd(base.gameObject, hashtable);
    }

    public float animationDuration = 1f;

    public float delay = 2f;

    public iTween.EaseType easeType;

    public float xVal = 10f;
}
