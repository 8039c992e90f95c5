/*
 * Base behaviour for interface objects that shows and hides them by toggling the GameObject. A
 * lazy Init runs on first use and records the starting local position. SetActiveForPosition hides
 * by moving the object far away instead of deactivating it, and restores the recorded position
 * when shown again.
 */
using UnityEngine;

public class WObject : MonoBehaviour
{
    private bool initialized;

    private Vector3 initialPosition = Vector3.zero;

    public bool activeInHierarchy
    {
        get
        {
            // Requires both the object's own flag and the active state of its parents.
            return gameObject.activeSelf && gameObject.activeInHierarchy;
        }
    }

    public void Display(bool visible)
    {
        SetActive(visible);
    }

    /// <summary>
    /// Sums localPosition up the parent chain, ignoring parent rotation and scale. For example, a
    /// child at (1,0,0) under a parent at (2,3,0) gives (3,3,0).
    /// </summary>
    public static Vector3 GetAbsPosition(Transform local)
    {
        Vector3 position = local.localPosition;
        Transform parent = local.parent;

        while (parent != null)
        {
            position += parent.localPosition;
            parent = parent.parent;
        }

        return position;
    }

    public virtual void Hide()
    {
        Display(false);
    }

    protected virtual void Init()
    {
        initialized = true;
        // Recorded only once, since initialized stays true afterwards; later moves of the object do
        // not update it.
        initialPosition = transform.localPosition;
    }

    protected bool IsStart()
    {
        return initialized;
    }

    public void SetActive(bool bActive)
    {
        if (!IsStart())
        {
            Init();
        }
        // Calls SetActive only when the state actually changes.
        if (gameObject.activeSelf != bActive)
        {
            gameObject.SetActive(bActive);
        }
    }

    public void SetActiveForPosition(bool bActive)
    {
        if (!IsStart())
        {
            Init();
        }
        if (!bActive)
        {
            transform.localPosition = new Vector3(32767f, 32767f, 32767f);
        }
        else
        {
            transform.localPosition = initialPosition;
        }
    }

    public virtual void Show()
    {
        Display(true);
    }
}
