/*
 * Moves chosen interface objects onto layer 15 beneath a blurred backdrop drawn by a tagged
 * highlight camera, and returns them to layer 5, the UI layer, when they close. Show and Hide keep
 * a stack of object groups in list: only the newest group stays on layer 15. Enabling this
 * component adds a PreBlurOnce to the camera, and disabling it removes them, so the blur state
 * follows enabled. Hiding is usually put off to the end of the frame, so a Show in the same frame
 * can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICameraEffect : MonoBehaviour
{
    public Camera hlCamera;
    private static UICameraEffect hlObject;
    private bool isStart;
    /// <summary>
    /// Highlighted groups in show order; the last entry is the one kept on layer 15. It stays null
    /// until Init runs.
    /// </summary>
    private List<UIEffectObject> list;
    private Camera mainCamera;
    /// <summary>
    /// Set while a deferred hide waits for the end of the frame. A Show or Clear that resets it
    /// cancels that hide.
    /// </summary>
    private bool nextFrameHideBlur;

    public static GameObject parent;
    /// <summary>
    /// Passed to each new PreBlurOnce as TweenBlur. Show sets it to the opposite of immediate
    /// before enabling the blur.
    /// </summary>
    private bool tweenBlur;
    private bool waitLoadEndBlur;

    /// <summary>
    /// Switching enabled fires OnEnable or OnDisable. These add or destroy the PreBlurOnce
    /// components, and on disable they also reset every group to layer 5.
    /// </summary>
    private void ActiveBlur(bool bActive)
    {
        hlCamera.enabled = bActive;
        enabled = bActive;
    }

    private UIEffectObject CheckEffectObject(params GameObject[] gos)
    {
        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            if (list[i].Equal(gos))
                return list[i];
        }
        return null;
    }

    public void Clear()
    {
        if ((null == list) || !enabled)
            return;

        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            list[i].Reset();
        }
        list.Clear();
        ActiveBlur(true);
        ShowEffect(true);
        // Cancels a pending deferred hide so that SyncHide leaves the blur on.
        nextFrameHideBlur = false;
    }

    /// <summary>
    /// The deferred path starts SyncHide only while the component is enabled. The immediate path
    /// switches the blur and the camera object off at once.
    /// </summary>
    private void DelayHide(bool immediate = false)
    {
        if (!immediate)
        {
            if (enabled)
            {
                StartCoroutine(SyncHide());
            }
        }
        else
        {
            ActiveBlur(false);
            ShowEffect(false);
        }
    }

    private UIEffectObject GetEffectObject()
    {
        var worldEffectObject = new UIEffectObject();
        list.Add(worldEffectObject);

        return worldEffectObject;
    }

    /// <summary>
    /// With showBlur false, the objects only change layer, or the blur is hidden if there are no
    /// groups. With it true, their group is popped, the group below is raised back to layer 15, and
    /// the objects return under WindowRoot.current.
    /// </summary>
    public void Hide(bool showBlur, bool immediate,  params GameObject[] gameObjects)
    {
        if (!showBlur)
        {
            if (list.Count > 0) // 全屏覆盖的场景UI存在时,关闭低层背景和模型时显示在顶层。
            {
                UIEffectObject.SetLayer(5, gameObjects);
            }
            else
            {
                DelayHide(immediate);
            }
        }
        else
        {
            var effectObject = CheckEffectObject(gameObjects);
            if (effectObject != null)
            {
                effectObject.Reset();
                list.Remove(effectObject);

                if (list.Count <= 0)
                {
                    DelayHide(immediate);
                }
            }
            // Example: groups A then B were shown. Hiding B resets B to layer 5 and puts A, which
            // Show had lowered, back on layer 15.
            if (list.Count > 0)
            {
                var newestGroup = list[list.Count - 1];
                newestGroup.Init(15, newestGroup.GObjects);
            }
            if (list.Count == 0)
            {
                DelayHide(immediate);
            }
            foreach (var t in gameObjects)
            {
                t.transform.SetParent(WindowRoot.current.transform);
            }
        }
    }

    /// <summary>
    /// Reads hlObject and parent, so Singleton must have found both tagged objects first. isStart
    /// makes later calls do nothing.
    /// </summary>
    public void Init()
    {
        if (!isStart)
        {
            isStart = true;
            list = new List<UIEffectObject>();
            hlCamera = hlObject.gameObject.GetComponent<Camera>();
            hlCamera.transform.localScale = Vector3.one;
            DontDestroyOnLoad(UICameraEffect.parent);
            ActiveBlur(true);
            ShowEffect(true);
        }
    }

    public bool IsBulrEnable()
    {
        if ((null == hlObject) || (null == list))
            return false;

        return hlObject.isActiveAndEnabled && list.Count > 0;
    }

    public static bool IsCreate
    {
        get { return hlObject != null; }
    }

    public Camera MainCamera
    {
        get
        {
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
            return mainCamera;
        }
        set { mainCamera = value; }
    }

    private void OnDestroy()
    {
        hlObject = null;
    }

    private void OnDisable()
    {
        if (hlCamera != null)
        {
            var blurs = hlCamera.gameObject.GetComponents<PreBlurOnce>();
            foreach (var t in blurs)
            {
                Destroy(t);
            }
        }
        if (list == null)
            return;
        for (int i = 0; i < list.Count; ++i)
        {
            list[i].Reset();
        }
    }

    private void OnEnable()
    {
        OnShowBulr();
    }

    private void OnShowBulr()
    {
        if (hlCamera != null)
        {
            hlCamera.gameObject.AddComponent<PreBlurOnce>().TweenBlur = tweenBlur;
        }
    }

    /// <summary>
    /// Runs Init on first use. With showBlur false, the objects go to layer 15 if any group is
    /// highlighted, else to layer 5. With it true, older groups drop to layer 5, this group goes to
    /// layer 15, and it is moved under the highlight canvas.
    /// </summary>
    public void Show(bool showBlur, bool immediate, params GameObject[] gameObjects)
    {
        if (!isStart)
        {
            Init();
        }
        if (!showBlur)
        {
            UIEffectObject.SetLayer((list.Count > 0) ? 15 : 5, gameObjects);
        }
        else
        {
            int i;
            if (list.Count > 0)
            {
                for (i = 0; i < list.Count; i++)
                {
                    list[i].Reset();
                }
            }
            var effectObject = CheckEffectObject(gameObjects);
            if (effectObject == null)
            {
                GetEffectObject().Init(15, gameObjects);
            }
            else
            {
                effectObject.Init(15, gameObjects);
            }
            if (showBlur)
            {
                foreach (var t in gameObjects)
                {
                    t.transform.SetParent(parent.transform);
                }
                // A hide deferred earlier in this frame is cancelled instead of re-enabling the
                // blur, which is still on.
                if (nextFrameHideBlur)
                {
                    nextFrameHideBlur = false;
                }
                else
                {
                    // Set before ActiveBlur so that a PreBlurOnce added by OnEnable, if the
                    // component was disabled, gets this tween setting.
                    tweenBlur = !immediate;
                    ActiveBlur(true);
                    ShowEffect(true);
                }
            }
        }
    }

    /// <summary>
    /// Whenever no instance is stored, adds a new UICameraEffect to the object tagged
    /// highLightCamera and finds the highLightCanvas object for parent. Returns null if no tagged
    /// camera exists.
    /// </summary>
    public static UICameraEffect Singleton
    {
        get
        {
            if (hlObject == null)
            {
                var cameraObject = GameObject.FindWithTag("highLightCamera");
                if (cameraObject != null)
                {
                    hlObject = cameraObject.AddComponent<UICameraEffect>();
                    hlObject.name = hlObject.GetType().Name;
                }
            }
            if (parent == null)
            {
                parent = GameObject.FindWithTag("highLightCanvas");
            }
            return hlObject;
        }
    }

    private void ShowEffect(bool enable)
    {
        if (hlCamera != null)
        {
            hlCamera.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// Waits until the end of the frame. The blur is switched off only if nothing cleared
    /// nextFrameHideBlur in the meantime.
    /// </summary>
    private IEnumerator SyncHide()
    {
        nextFrameHideBlur = true;
        yield return new WaitForEndOfFrame();
        if (nextFrameHideBlur)
        {
            ActiveBlur(false);
            ShowEffect(false);
            nextFrameHideBlur = false;
        }
    }

    private void Update()
    {
        if (waitLoadEndBlur)
        {
            waitLoadEndBlur = false;
            OnShowBulr();
        }
    }

    public class UIEffectObject
    {
        private GameObject[] gObjects;

        /// <summary>
        /// Groups match only when their lengths agree and each pair, in order, is equal by Equals.
        /// </summary>
        public bool Equal(params GameObject[] gos)
        {
            if (gos.Length != gObjects.Length)
                return false;

            for (int i = 0; i < gos.Length; ++i)
            {
                if ((null != gos[i]) || gObjects[i] != null)
                {
                    if (!gos[i].Equals(gObjects[i]))
                        return false;
                }
            }
            return true;
        }

        public GameObject[] GObjects
        {
            get { return gObjects; }
        }

        public UIEffectObject Init(int targetLayer, params GameObject[] gos)
        {
            gObjects = gos;
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null)
                {
                    SetLayer(gos[i], targetLayer);
                }
            }
            return this;
        }

        /// <summary>
        /// Puts every stored object back on layer 5. Show calls this on older groups so that only
        /// the newest stays raised.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < gObjects.Length; ++i)
            {
                if (gObjects[i] != null)
                {
                    SetLayer(gObjects[i], 5);
                }
            }
        }

        public static void SetLayer(int targetLayer, params GameObject[] gos)
        {
            for (var i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null)
                {
                    SetLayer(gos[i], targetLayer);
                }
            }
        }

        private static void SetLayer(GameObject go, int layer, bool includeChild = true)
        {
            if (includeChild)
            {
                // Includes the root and inactive descendants. Only objects already on layer 5 or
                // 15 are changed, so children on other layers keep their own.
                Transform[] ts = go.GetComponentsInChildren<Transform>(true);
                for (int i = 0, imax = ts.Length; i < imax; ++i)
                {
                    var t = ts[i];
                    if (t.gameObject.layer == 5 || t.gameObject.layer == 15)
                    {
                        t.gameObject.layer = layer;
                    }
                }
            }
            else
            {
                go.layer = layer;
            }
        }
    }
}
