/*
 * Fades an Image's alpha with iTween, applying each tween value through OnFade. Show activates the
 * object and fades it in from 0 to 1. Hide fades it from 1 to 0 and then deactivates it in
 * OnTweenCompleted. Both set the starting alpha outright instead of reading the current one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIImageFade : MonoBehaviour {
    public bool startInvisible;
    public Image image;
    public float duration = 0.3f;
	// Use this for initialization
	void Start () {
        // Uses the Image on the same object when none is assigned in the inspector.
        if (image == null)
        {
            image = this.gameObject.GetComponent<Image>();
        }

        if (startInvisible)
        {
            // A near-instant 0.01 second fade from the current alpha to zero, which leaves the
            // object active but invisible.
            Hashtable fadeHashTable = new Hashtable();
            fadeHashTable.Add("delay", 0.0f);
            fadeHashTable.Add("time", 0.01f);
            fadeHashTable.Add("from", (image.color.a));
            fadeHashTable.Add("to", 0f);
            fadeHashTable.Add("easetype", iTween.EaseType.easeInOutSine);
            fadeHashTable.Add("onupdatetarget", gameObject);
            fadeHashTable.Add("onupdate", "OnFade");

            iTween.ValueTo(gameObject, fadeHashTable);
        }
			
	}

    void Update()
	{

	}

    public void Show(float delay = 0)
    {
        // Only an inactive object is faded in; on an active one, even one made invisible by
        // startInvisible, Show does nothing.
        if (this.gameObject.activeSelf)
            return;
        this.gameObject.SetActive(true);

        Hashtable fadeHashTable = new Hashtable();
        fadeHashTable.Add("delay", delay);
        fadeHashTable.Add("time", duration);
        fadeHashTable.Add("from", 0f);
        fadeHashTable.Add("to", 1f);
        fadeHashTable.Add("easetype", iTween.EaseType.easeInOutSine);
        fadeHashTable.Add("onupdatetarget", gameObject);
        fadeHashTable.Add("onupdate", "OnFade");
       
        iTween.ValueTo(gameObject, fadeHashTable);
    }

    public void Hide(float delay = 0)
    {
        Hashtable fadeHashTable = new Hashtable();
        fadeHashTable.Add("delay", delay);
        fadeHashTable.Add("time", duration);
        fadeHashTable.Add("from", 1f);
        fadeHashTable.Add("to", 0f);
        fadeHashTable.Add("easetype", iTween.EaseType.easeInOutSine);
        fadeHashTable.Add("onupdatetarget", gameObject);
        fadeHashTable.Add("onupdate", "OnFade");
        // OnTweenCompleted deactivates the object, so a later Show passes its active check and
        // fades in again.
        fadeHashTable.Add("oncomplete", "OnTweenCompleted");
        fadeHashTable.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, fadeHashTable);
    }

    void OnTweenCompleted()
    {
        this.gameObject.SetActive(false);
    }

    void OnFade(float val)
    {
        if (image!=null)
        {
            Color color = image.color;
            color.a = val;
            image.color = color;
        }
    }
}
