/*
 * A panel that shows and hides with an optional set of UITweenerT animations. Showing activates
 * the object and, for UI-layer panels, gives it its own Canvas sorted above the panel it came
 * from; it then plays the tweeners forward. Hiding plays them backward and deactivates the object
 * only at the end. Completion runs through the longest Once tweener, whose callWhenFinished is set
 * to TweenEndShow or TweenEndHide, and WindowRoot input is switched off for the length of the
 * tween. The panel passed in on show is kept as the one to bring back when this one goes to the
 * back.
 */
using System.Collections.Generic;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class WPanel : WObject, WPanelInterface
{
    /// <summary>
    /// Set only when this panel itself turned input off, so that only the matching end step turns
    /// it back on.
    /// </summary>
    private bool bStopEventing;

    /// <summary>
    /// True from Hide until TweenEndHide finishes.
    /// </summary>
    protected bool hiding;

    [HideInInspector]
    [SerializeField]
    public bool isUILayer;

    /// <summary>
    /// The longest Once tweener of showTweeners, chosen in Init; it carries the end callback for
    /// both directions.
    /// </summary>
    protected UITweenerT maxTimeTweener;

    protected object[] mParam;

    [HideInInspector]
    public List<EventDelegate> onHideFinished;

    [HideInInspector]
    public EventDelegate onTweenShowEnd;

    /// <summary>
    /// The panel this one was shown from; ToBack hands focus back to it.
    /// </summary>
    protected WPanel panel;

    [HideInInspector]
    [SerializeField]
    public UITweenerT[] showTweeners;

    /// <summary>
    /// When false, show and hide skip the tweeners and finish at once.
    /// </summary>
    protected bool mOnStartShowTween = true;

    [SerializeField]
    [HideInInspector]
    public bool playHideTween = true;

    [HideInInspector]
    public bool playTweenStopEvent = true;

    public bool Hiding
    {
        get
        {
            return this.hiding;
        }
    }

    public WPanel toForePanel
    {
        get
        {
            return this.panel;
        }
        set
        {
            this.panel = value;
        }
    }

    public GameObject GetGameObject()
    {
        if (gameObject != null)
        {
            return gameObject;
        }

        return null;
    }

    /// <summary>
    /// Picks the Once tweener with the largest delay plus duration, skipping nulls and other
    /// styles; on a tie the earlier tweener is kept. For example, A (delay 0.2, duration 0.5) ends
    /// at 0.7 and B (0, 1) ends at 1.0, so B is returned. Returns null when no tweener qualifies.
    /// </summary>
    public static UITweenerT GetMaxTimeTweener(UITweenerT[] tweeners)
    {
        UITweenerT result = null;

        if (tweeners != null)
        {
            float maxEndTime = 0f;

            for (int i = 0, imax = tweeners.Length; i < imax; i++)
            {
                if (tweeners[i] != null)
                {
                    if (tweeners[i].style == UITweenerT.Style.Once)
                    {
                        if (result == null || maxEndTime < tweeners[i].delay + tweeners[i].duration)
                        {
                            result = tweeners[i];
                            maxEndTime = tweeners[i].delay + tweeners[i].duration;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns 0 while no longest tweener is known. The update flag re-picks it from showTweeners
    /// first, but only when one was already set.
    /// </summary>
    public float GetMaxTweenerDuration(bool update = false)
    {
        if (maxTimeTweener == null)
        {
            return 0f;
        }

        if (update)
        {
            maxTimeTweener = GetMaxTimeTweener(showTweeners);
        }

        return maxTimeTweener.delay + maxTimeTweener.duration;
    }

    public static string GetPath(string path)
    {
        return "Prefabs/GlobalUI" + path;
    }

    public override void Hide()
    {
        hiding = true;

        // Animates only if show tweening is on, hide tweening is allowed and tweeners exist;
        // otherwise it completes synchronously through TweenEndHide.
        if (mOnStartShowTween && playHideTween && showTweeners != null && showTweeners.Length > 0)
        {
            if (playTweenStopEvent)
            {
                WindowRoot.current.SetEventSystemEnabled(false);
                bStopEventing = true;
            }

            if (maxTimeTweener != null)
            {
                // The same tweener is used for show and hide; only the callback name it is given
                // changes.
                maxTimeTweener.callWhenFinished = "TweenEndHide";
            }

            PlayTweeners(this.showTweeners, false);

            // Without a Once tweener nothing reports the end, so it ends at once.
            if (maxTimeTweener == null)
            {
                TweenEndHide();
            }
        }
        else
            TweenEndHide();
    }

    /// <summary>
    /// 激活状态
    /// </summary>
    public bool IActiveInHierarchy()
    {
        return this.activeInHierarchy;
    }

    public void IDisplay(bool bActive)
    {
        Display(bActive);
        if (bActive)
        {
            OnDisPlay();
        }
    }

    public bool IGetShowTweenState()
    {
        return this.mOnStartShowTween;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void IHide()
    {
        Hide();
    }

    protected override void Init()
    {
        // Runs once, on the first SetActive. The longest tweener's eventReceiver is pointed at
        // this object so its callWhenFinished name refers to this panel's methods.
        this.maxTimeTweener = GetMaxTimeTweener(showTweeners);

        if (this.maxTimeTweener != null)
        {
            this.maxTimeTweener.eventReceiver = base.gameObject;
        }
        base.Init();
    }

    //从其它界面设置显示方法
    public void ISetShowTweenState(bool state)
    {
        this.mOnStartShowTween = state;
    }

    /// <param name="onStartShowTween">需要动画显示</param>
    public void IShow(WPanelInterface windowInterface, bool onStartShowTween, params object[] param)
    {
        // The tween flag is stored before showing, and the later Hide also reads it.
        this.mOnStartShowTween = onStartShowTween;
        PShow((WPanel)windowInterface, param);
    }

    /// <summary>
    /// 到底部
    /// </summary>
    public void IToBack()
    {
        ToBack();
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnDisPlay()
    {
    }

    protected virtual void OnHide()
    {
        base.Hide();
    }

    protected virtual void OnShow()
    {
        if (onTweenShowEnd != null)
        {
            onTweenShowEnd.Execute();
        }
    }

    /// <summary>
    /// Each tweener is played in the given direction, then ResetToBeginning is called on it, in
    /// that order. Empty slots are skipped.
    /// </summary>
    public static void PlayTweeners(UITweenerT[] tweeners, bool forward = true)
    {
        if (tweeners != null)
        {
            for (int i = 0; i < tweeners.Length; i++)
            {
                if (tweeners[i] != null)
                {
                    tweeners[i].Play(forward);
                    tweeners[i].ResetToBeginning();
                }
            }
        }
    }

    public virtual void PShow(WPanel _panel, params object[] param)
    {
        this.mParam = param;
        Show(_panel);
    }

    public override void Show()
    {
        TweenStartShow();
    }

    public virtual void Show(WPanel _panel)
    {
        this.panel = _panel;
        Show();
    }

    /// <summary>
    /// Hides this panel and, if it was shown from another panel, calls that panel's ToFore so it
    /// shows again.
    /// </summary>
    public virtual void ToBack()
    {
        Hide();
        if (this.panel != null)
        {
            this.panel.ToFore(this);
        }
    }

    public virtual void ToFore()
    {
        Show();
    }

    public virtual void ToFore(WPanel frompanel)
    {
        ToFore();
    }

    /// <summary>
    /// Order matters: input is re-enabled only if this panel disabled it, then hide callbacks run
    /// and are cleared, then hiding is reset, and finally OnHide deactivates the object.
    /// </summary>
    protected virtual void TweenEndHide()
    {
        if (playTweenStopEvent && bStopEventing)
        {
            bStopEventing = false;
            WindowRoot.current.SetEventSystemEnabled(true);
        }

        EventDelegate.Execute(this.onHideFinished);
        this.onHideFinished.Clear();
        this.hiding = false;
        OnHide();
    }

    protected virtual void TweenEndShow()
    {
        if (playTweenStopEvent && bStopEventing)
        {
            bStopEventing = false;
            WindowRoot.current.SetEventSystemEnabled(true);
        }

        OnShow();
    }

    protected virtual void TweenStartShow()
    {
        // Activates the object first, so the components added below belong to a live object.
        base.Show();
        // UI-layer panels get a GraphicRaycaster and a Canvas, which are added if missing, so they
        // receive clicks and sort on their own.
        if (isUILayer)
        {
            GraphicRaycaster gcr = base.GetComponent<GraphicRaycaster>();

            if (gcr == null)
            {
                gcr = base.gameObject.AddComponent<GraphicRaycaster>();
            }

            gcr.blockingObjects = GraphicRaycaster.BlockingObjects.None;
            gcr.ignoreReversedGraphics = true;

            Canvas canvas = base.GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = base.gameObject.AddComponent<Canvas>();
            }

            // The Canvas overrides parent sorting on the UI layer. Its order is 0 unless the
            // source panel has a Canvas: a positive order n gives n+1, otherwise n+3. For example,
            // 5 gives 6 and 0 gives 3.
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "UI";
            canvas.sortingOrder = 0;

            if (panel != null)
            {
                Canvas fromCanvas = panel.GetComponent<Canvas>();
                if (fromCanvas != null)
                {
                    if (fromCanvas.sortingOrder > 0)
                    {
                        canvas.sortingOrder = fromCanvas.sortingOrder + 1;
                    }
                    else
                    {
                        canvas.sortingOrder = fromCanvas.sortingOrder + 3;
                    }
                }
            }
        }

        // Uses the same gating as Hide, except that playHideTween is not checked; without tweens,
        // TweenEndShow runs at once.
        if (mOnStartShowTween && showTweeners != null && showTweeners.Length > 0)
        {
            if (playTweenStopEvent)
            {
                WindowRoot.current.SetEventSystemEnabled(false);
                bStopEventing = true;
            }

            if (maxTimeTweener != null)
            {
                maxTimeTweener.callWhenFinished = "TweenEndShow";
            }

            PlayTweeners(this.showTweeners, true);

            // Without a Once tweener nothing reports the end, so it ends at once.
            if (maxTimeTweener == null)
            {
                TweenEndShow();
            }
        }
        else
            TweenEndShow();
    }
}
