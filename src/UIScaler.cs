/*
 * Tweens a UI element between scaleSmall and scaleBig with iTween, and can fade a CanvasGroup's
 * alpha at the same time. Each scale call sets a coroutine that moves the element back to its
 * original position once the delay passes. When the tween completes, the element is parked
 * off-screen if requested and the shaker fires. Start caches the transform and original position,
 * so it must run before any scale call.
 */
using UnityEngine;using UnityEngine.SceneManagement;using System.Collections;
 
/// <summary>
/// None skips the alpha tween, ToOne fades from 0 to 1, and ToZero fades from 1 to 0.
/// </summary>
public enum AlphaTweenType
{
    None,
    ToOne,
    ToZero
}

public class UIScaler : MonoBehaviour
{
    public UIShaker shaker;
    public float animationDuration = 0.3f;
    /// <summary>
    /// Off-screen parking spot used by startOutside and goOutWhenFinished.
    /// </summary>
    Vector3 _outPos = new Vector3 (5000f, 5000f, 0);
    float _delay;
    bool _goOutWhenFinished;
    Vector3 _originalPos;
    public float scaleBig = 3;
    public float scaleSmall = 1;
    public bool startBig;
    public bool startOutside;
    Transform _trans;
    CanvasGroup _canvasGroup;

    void Start ()
    {
        _trans = transform;
        _originalPos = _trans.localPosition;
        if (startBig)
            _trans.localScale = new Vector3 (scaleBig, scaleBig, scaleBig);

        if (startOutside)
            _trans.localPosition = _outPos;

        // May be null; OnFade then ignores alpha updates.
        _canvasGroup = gameObject.GetComponent<CanvasGroup> ();
    }

    void Update ()
    {
        // Pressing T shrinks the element after 0.5s with no fade.
        if( Input.GetKeyDown(KeyCode.T) )
        {
            ScaleToSmall(0.5f,false, AlphaTweenType.None);
        }
    }

    public void ScaleToBig (float delay, bool goOutWhenFinished, AlphaTweenType att)
    {
        // These fields are shared, so a second call before the first tween ends replaces the delay
        // and the go-out flag that OnMovingCompleted reads.
        _delay = delay;
        _goOutWhenFinished =  goOutWhenFinished;
        StartCoroutine (OnScaleStart ());

        Hashtable ht = new Hashtable ();
        ht.Add ("scale", new Vector3 (scaleBig, scaleBig, scaleBig));
        ht.Add ("delay", delay);
        ht.Add ("time", animationDuration);
        ht.Add ("easetype", iTween.EaseType.easeInSine);
        // iTween calls OnMovingCompleted by name on this object when the scale ends.
        ht.Add ("oncompletetarget", gameObject);
        ht.Add ("oncomplete", "OnMovingCompleted");
        iTween.ScaleTo (gameObject, ht);

        if (att != AlphaTweenType.None) {
            Hashtable htAlpha = new Hashtable();
            htAlpha.Add ("easetype", iTween.EaseType.easeInSine);
            htAlpha.Add ("from", att == AlphaTweenType.ToOne ? 0 : 1);
            htAlpha.Add ("to", att == AlphaTweenType.ToOne ? 1 : 0);
            htAlpha.Add ("delay", delay);
            htAlpha.Add ("time", animationDuration);
            htAlpha.Add ("onupdatetarget", gameObject);        
            htAlpha.Add ("onupdate", "OnFade");
            // OnFade receives each interpolated value over the same delay and duration as the
            // scale.
            iTween.ValueTo (gameObject, htAlpha);
        }
    }

    public void ScaleToSmall(float delay,bool goOutWhenFinished, AlphaTweenType att)
    {
        _delay = delay;
        _goOutWhenFinished = goOutWhenFinished;        
        StartCoroutine(OnScaleStart());

        Hashtable ht = new Hashtable();
        ht.Add("scale", new Vector3(scaleSmall, scaleSmall, scaleSmall));
        ht.Add("delay", delay);
        ht.Add("time", animationDuration);
        ht.Add("easetype", iTween.EaseType.easeInSine);
        ht.Add ("oncompletetarget", gameObject);
        ht.Add ("oncomplete", "OnMovingCompleted");
        iTween.ScaleTo(gameObject, ht);

        if (att != AlphaTweenType.None) {
            Hashtable htAlpha = new Hashtable ();
            htAlpha.Add ("easetype", iTween.EaseType.easeInSine);
            htAlpha.Add ("from", att == AlphaTweenType.ToOne ? 0 : 1);
            htAlpha.Add ("to", att == AlphaTweenType.ToOne ? 1 : 0);
            htAlpha.Add ("delay", delay);
            htAlpha.Add ("time", animationDuration);
            htAlpha.Add ("onupdatetarget", gameObject);        
            htAlpha.Add ("onupdate", "OnFade");
            iTween.ValueTo (gameObject, htAlpha);
        }
    }

    void OnMovingCompleted ()
    {
        if ( _goOutWhenFinished )
        {
            _trans.localPosition = _outPos;
        }

        // Runs after every completed scale, so shaker must be assigned.
        shaker.Shake ();
    }
    
    void OnFade (float val)
    {
        if (_canvasGroup != null)
            _canvasGroup.alpha = val;
    }
    
    IEnumerator OnScaleStart ()
    {
        // Waits the same delay as the tween, so the element comes back just as scaling begins.
        yield return new WaitForSeconds(_delay);
        _trans.localPosition = _originalPos;
    }
}
