/*
 * A WPanel that adds blur, click-to-close and self-destruction. When it starts showing, it asks
 * UICameraEffect to blur behind it. When this window does not blur but blur is active, it is moved
 * under the effect's parent instead. Hide completion reverses both steps. With destroyCondition
 * Immediate, sending the window back destroys it through UIManagerT once the hide has finished.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WWindow : WPanel, IPointerClickHandler
{
    public enum DestroyCondition
    {
        Dont,
        Immediate
    }

    [SerializeField]
    [HideInInspector]
    public bool clickToBack;

    [HideInInspector]
    [SerializeField]
    public DestroyCondition destroyCondition;

    /// <summary>
    /// Set by ToBack, cleared on every Show, and read when the hide completes.
    /// </summary>
    private bool immediateDestroy;

    [SerializeField]
    [HideInInspector]
    public bool showBlur;
   
    public override void Hide()
    {
        base.Hide();
    }

    protected virtual void HideBlur(bool immediate = false)
    {
        GameObject[] objs = new GameObject[] { base.gameObject };
        UICameraEffect.Singleton.Hide(this.showBlur, immediate, objs);
    }

    /// <summary>
    /// Relies on the object's name matching its UIManagerT key.
    /// </summary>
    private void IDestroySelf()
    {
        ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.DestroyWindow(this.gameObject.name);
    }

    protected override void Init()
    {
        // The only place the hide-callback list is created; TweenEndHide clears it after each
        // hide.
        onHideFinished = new System.Collections.Generic.List<EventDelegate>();
        base.Init();
    }

    protected override void OnDestroy()
    {
        IDestroySelf();
        base.OnDestroy();
    }

    protected override void OnHide()
    {
        if (immediateDestroy)
        {
            IDestroySelf();
        }
        base.OnHide();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only clicks whose pointerEnter is this object itself, not one of its children, send the
        // window back.
        if (this.gameObject.Equals(eventData.pointerEnter) && clickToBack)
        {
            ToBack();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public override void Show()
    {
        this.immediateDestroy = false;
        TweenStartShow();
    }

    protected virtual void ShowBlur(bool immediate = true)
    {
        GameObject[] objs = new GameObject[] { base.gameObject };

        UICameraEffect.Singleton.Show(showBlur, immediate, objs);
    }

    /// <summary>
    /// 框隐藏并且界面被销毁
    /// </summary>
    public override void ToBack()
    {
        if (this.destroyCondition != DestroyCondition.Dont)
        {
            //关闭界面后立即销毁
            this.immediateDestroy = true;
        }
        base.ToBack();
    }

    protected override void TweenEndHide()
    {
        if (UICameraEffect.Singleton != null)
        {
            this.HideBlur(true);
            // A non-blurring window that was moved under the blur parent on show is put back under
            // WindowRoot.
            if (!showBlur && base.transform.parent != WindowRoot.current.transform)
            {
                base.transform.SetParent(WindowRoot.current.transform);
            }
        }
        base.TweenEndHide();
    }

    protected override void TweenStartShow()
    {
        base.TweenStartShow();
        if (!showBlur && UICameraEffect.Singleton != null && UICameraEffect.Singleton.IsBulrEnable())
        {
            base.transform.SetParent(UICameraEffect.parent.transform);
        }
        if (UICameraEffect.Singleton != null)
        {
            this.ShowBlur(false);
        }
    }

   
}
