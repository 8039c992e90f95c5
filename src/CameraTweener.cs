/*
 * Moves its object between close, far and normal positions with iTween. Calls made before the
 * first Update are stored and replayed there. That first Update snaps the object to farPosition,
 * marks it initialised and runs one pending move, preferring close, then normal, then far.
 */
using System.Collections;
using UnityEngine;

public class CameraTweener : MonoBehaviour
{
    public Vector3 closePosition = Vector3.zero;
    public Vector3 farPosition = Vector3.zero;
    public Vector3 normalPosition = Vector3.zero;
    public float animationDuration = 0.3f;
    private bool _toBeBlockButtons;
    private float _toBeDelay;
    private bool isInitialied;
    private bool toBeMovedToClose;
    private bool toBeMovedToFar;
    private bool toBeMovedToNormal;
    private Transform trans;

    public void MoveToClose(float delay, bool blockButtons)
    {
        // A request before initialisation is only remembered. A later request overwrites the
        // stored delay and flag but leaves earlier move flags set.
        if (!this.isInitialied)
        {
            this.toBeMovedToClose = true;
            this._toBeDelay = delay;
            this._toBeBlockButtons = blockButtons;
        }
        else
        {
            iTween.MoveTo(base.gameObject, this.GetCommonTweenArgs(this.closePosition, delay));
        }
    }

    public void MoveToFar(float delay, bool blockButtons)
    {
        if (!this.isInitialied)
        {
            this.toBeMovedToFar = true;
            this._toBeDelay = delay;
            this._toBeBlockButtons = blockButtons;
        }
        else
        {
            iTween.MoveTo(base.gameObject, this.GetCommonTweenArgs(this.farPosition, delay));
        }
    }

    /// <summary>
    /// These are the shared settings: local-space position, ease in-out sine, and a duration of
    /// animationDuration (0.3 seconds by default).
    /// </summary>
    private Hashtable GetCommonTweenArgs(Vector3 position, float delay)
    {
        return iTween.Hash(new object[]
        {
            "position",
            position,
            "delay",
            delay,
            "easetype",
            "easeInOutSine",
            "islocal",
            true,
            "time",
            this.animationDuration
        });
    }

    public void MoveToNormal(float delay, bool blockButtons)
    {
        if (!this.isInitialied)
        {
            this.toBeMovedToNormal = true;
            this._toBeDelay = delay;
            this._toBeBlockButtons = blockButtons;
        }
        else
        {
            iTween.MoveTo(base.gameObject, this.GetCommonTweenArgs(this.normalPosition, delay));
        }
    }

    private void Start()
    {
        // Start runs before the first Update, so trans is ready when Update snaps the position.
        this.trans = base.transform;
    }

    private void Update()
    {
        if (!this.isInitialied)
        {
            // The object is snapped to farPosition first, so every replayed move starts from
            // there.
            this.trans.localPosition = this.farPosition;
            // This flag is set before the replay so the Move calls take the tween branch instead
            // of queueing again.
            this.isInitialied = true;
            if (this.toBeMovedToClose)
            {
                this.MoveToClose(this._toBeDelay, this._toBeBlockButtons);
                this.toBeMovedToClose = false;
            }
            else if (this.toBeMovedToNormal)
            {
                this.MoveToNormal(this._toBeDelay, this._toBeBlockButtons);
                this.toBeMovedToNormal = false;
            }
            else if (this.toBeMovedToFar)
            {
                this.MoveToFar(this._toBeDelay, this._toBeBlockButtons);
                this.toBeMovedToFar = false;
            }
        }
    }
}
