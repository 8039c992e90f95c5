using UnityEngine;
using System.Collections;

public class UITweener : MonoBehaviour
{
    public ScreenOrientation screenOrientation;

    public Vector3 outPos  = Vector3.zero;
    public Vector3 inPos = Vector3.zero;

    public bool startOutside = false;
    public bool startDeactive = false;

    bool _deactivateLater = false;

    Transform trans;

    Vector3 moveRightVec = new Vector3(1500f, 0, 0);
    Vector3 moveUpVec = new Vector3(0, 3500, 0);

    public float animationDuration = 0.3f;

    // Use this for initialization
    void Start()
    {
        trans = transform;
        // Any inPos set in the Inspector is overwritten here by the current local position.
        inPos = trans.localPosition;
        switch (screenOrientation)
        {
            // Orientations not listed here leave outPos at its Inspector value.
            case ScreenOrientation.Left:
                outPos = inPos - moveRightVec;
                break;

            case ScreenOrientation.Right:
                outPos = inPos + moveRightVec;
                break;

            case ScreenOrientation.Top:
                outPos = inPos + moveUpVec;
                break;

            case ScreenOrientation.Bottom:
                outPos = inPos - moveUpVec;
                break;
        }
        // This runs after outPos is computed, which is why the switch comes first.
        if (startOutside)
        {
            trans.localPosition = outPos;
        }
        if (startDeactive)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            MoveOut(0, true);
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            MoveIn(0, true, true);
        }
    }

    public void MoveOut(float delay = 0, bool deactivateLater = true)
    {
        // The flag is stored in a field because the completion callback takes no arguments.
        this._deactivateLater = deactivateLater;
        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("position", outPos);
        hash.Add("delay", delay);
        hash.Add("time", animationDuration);
        hash.Add("easetype", "easeInOutSine");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "OnMovingCompleted");
        iTween.MoveTo(transform.gameObject, hash);
    }

    public void MoveIn(float delay = 0, bool activateFirst = true, bool blockButtons = true)
    {
        if (activateFirst)
        {
            // Activation comes before the tween is started, so the object is active while it
            // slides in.
            gameObject.SetActive(true);
        }
        if (blockButtons)
        {
        }
        Hashtable hash = new Hashtable();
        hash.Add("islocal", true);
        hash.Add("position", inPos);
        hash.Add("delay", delay);
        hash.Add("time", animationDuration);
        hash.Add("easetype", "easeInOutSine");
        // No completion callback is set here, so OnMovingCompleted runs only after MoveOut.
        iTween.MoveTo(transform.gameObject, hash);
    }

    void OnMovingCompleted()
    {
        if (_deactivateLater)
        {
            gameObject.SetActive(false);
        }
    }
}
