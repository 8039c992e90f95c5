/*
 * Keeps one registry of live interface panels keyed by window name, plus a cache of the prefabs
 * they came from, also keyed by window name. ShowWindow is the main entry point. It either finds
 * the panel by name or loads, instantiates and registers it under m_gRootTrans. It then optionally
 * hides the calling panel, shows the new one and places it right after the caller among its
 * siblings. Destroying a window removes both the instance and its cached prefab, so the next show
 * reloads it from its path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ClientCore
{
    public class UIManagerT : TSingleton<UIManagerT>
    {
        //单例构造函数
        private UIManagerT()
        {
        }

        /// <summary>
        /// Parent passed to RPrefab for every instantiated window; WindowRoot.Start assigns it, so
        /// windows are expected to be added after that.
        /// </summary>
        public Transform m_gRootTrans;

        /// <summary>
        /// Keyed by window name, not path, so two windows with the same name under different paths
        /// share one cached prefab.
        /// </summary>
        private Dictionary<string, GameObject> m_WindowPrefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// The instance's GameObject is renamed to its key in AddWindow, which lets a WWindow
        /// remove itself by its own name.
        /// </summary>
        private Dictionary<string, WPanelInterface> m_Windows = new Dictionary<string, WPanelInterface>();

        /// <summary>
        /// Returns the new panel hidden. With addToList false the panel is never registered, so
        /// GetWindow, HideWindows and DestroyWindows never see it and the caller must manage it.
        /// </summary>
        public WPanelInterface AddWindow(string path, string windowName, bool addToList = true)
        {
            GameObject goPrefab = LoadWindow(path, windowName);
            GameObject instance = TSingleton<RPrefab>.Singleton.Instantiate(goPrefab, this.m_gRootTrans);

            if (instance == null)
            {
                return null;
            }

            // The component is looked up by the type name string, and the cast assumes it
            // implements WPanelInterface.
            WPanelInterface panel = (WPanelInterface)instance.GetComponent("WPanel");

            if (panel == null)
            {
                return null;
            }

            // The name must equal the registry key, because WWindow.IDestroySelf passes
            // gameObject.name to DestroyWindow.
            instance.name = windowName;
            // This first SetActive also runs the panel's lazy Init, which picks its longest show
            // tweener before any show.
            panel.IDisplay(false);

            if (addToList)
            {
                // Dictionary.Add throws on a name that is already registered; ShowWindow only
                // reaches here for unregistered names.
                m_Windows.Add(windowName, panel);
            }
            GameObject windowObject = panel.GetGameObject();
            // Moves the new window one place earlier among its siblings, for example from index 4
            // to 3.
            windowObject.transform.SetSiblingIndex(windowObject.transform.GetSiblingIndex() - 1);

            return panel;
        }

        /// <summary>
        /// Unknown names are ignored. Because the entries are removed here, the later call from
        /// WWindow.OnDestroy, made when the object is actually destroyed, finds no key and does
        /// nothing.
        /// </summary>
        public void DestroyWindow(string windowName)
        {
            if (m_Windows.ContainsKey(windowName))
            {
                Object.Destroy(m_Windows[windowName].GetGameObject());
                m_Windows.Remove(windowName);
                m_WindowPrefabs.Remove(windowName);
            }
        }

        //destroy opend window in game
        public void DestroyWindows()
        {
            // The null checks skip panels whose objects were already destroyed without being
            // unregistered.
            foreach (WPanelInterface window in m_Windows.Values)
            {
                if (window != null)
                {
                    if (window.GetGameObject() != null)
                    {
                        Object.Destroy(window.GetGameObject());
                    }
                }
            }
            // Clearing the prefab cache too means every window is reloaded from its path the next
            // time it is shown.
            m_Windows.Clear();
            m_WindowPrefabs.Clear();
            // Also resets the camera effect that WWindow uses for blur.
            if (UICameraEffect.Singleton != null)
            {
                UICameraEffect.Singleton.Clear();
            }
        }

        public WPanelInterface GetWindow(string windowName)
        {
            if (m_Windows.ContainsKey(windowName))
            {
                return m_Windows[windowName];
            }

            return null;
        }

        /// <summary>
        /// With bIncludeHide false, a registered but inactive window yields null. The cast throws
        /// InvalidCastException if the registered panel is not a T.
        /// </summary>
        public T GetWindow<T>(string windowName, bool bIncludeHide = true) where T : WPanelInterface
        {
            if (m_Windows.ContainsKey(windowName))
            {
                if (!bIncludeHide && !m_Windows[windowName].IActiveInHierarchy())
                {
                    return default(T);
                }

                return (T)m_Windows[windowName];
            }
            else
                return default(T);
        }

        public bool GetWindowActive(string windowName)
        {
            if (m_Windows.ContainsKey(windowName))
            {

                if (m_Windows[windowName].IActiveInHierarchy())
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        //hid all windows in game
        public void HideWindows()
        {
            // IHide may start a hide tween, so windows can still be visible when this method
            // returns.
            foreach (WPanelInterface window in m_Windows.Values)
            {
                if (window != null)
                {
                    if (window.IActiveInHierarchy())
                    {
                        window.IHide();
                    }
                }
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Uses the cached prefab unless it is missing or null. Otherwise it loads the prefab
        /// through RPrefab and stores it under the window name, either replacing the null entry or
        /// adding a new one. A null load result is stored too and is retried on the next call.
        /// </summary>
        private GameObject LoadWindow(string path, string windowName)
        {
            GameObject go = null;

            if (m_WindowPrefabs.ContainsKey(windowName))
            {
                go = m_WindowPrefabs[windowName];
            }

            if (go == null)
            {
                go = TSingleton<RPrefab>.Singleton.Load(path, windowName);
                if (m_WindowPrefabs.ContainsKey(windowName))
                {
                    m_WindowPrefabs[windowName] = go;
                    return go;
                }
                m_WindowPrefabs.Add(windowName, go);
            }

            return go;
        }

        public void OnDateChange(string windowName, params object[] os)
        {
            OnDateChange(windowName, false, os);
        }

        public void OnDateChange(string windowName, bool includeHide, params object[] os)
        {
        }

        public void PreLoadWindow(int sceneType, System.Action onLoadEnd)
        {

        }

        public WPanelInterface ShowWindow(string windowName, params object[] param)
        {
            return this.ShowWindow(null, windowName, null, true, param);
        }

        public WPanelInterface ShowWindow(string windowName, WPanelInterface from, params object[] param)
        {
            return this.ShowWindow(null, windowName, from, true, param);
        }

        public WPanelInterface ShowWindow(string windowName, WPanelInterface from, bool needHideFrom, params object[] param)
        {
            return this.ShowWindow(null, windowName, from, needHideFrom, param);
        }

        public WPanelInterface ShowWindow(string path, string windowName, WPanelInterface from, bool needHideFrom, params object[] param)
        {
            return this.ShowWindow(path, windowName, from, needHideFrom, true, param);
        }

        public WPanelInterface ShowWindow(string path, string windowName, WPanelInterface from, bool needHideFrom, bool onStartShowTween, params object[] param)
        {
            WPanelInterface panel = null;
            // The path, defaulting to Prefabs/GlobalUI, is only used when the window has to be
            // created; an existing window ignores it.
            if (!m_Windows.ContainsKey(windowName))
            {
                if (string.IsNullOrEmpty(path))
                {
                    path = "Prefabs/GlobalUI";
                }

                panel = this.AddWindow(path, windowName);
            }
            else
            {
                panel = m_Windows[windowName];
            }

            if (panel != null)
            {
                // With needHideFrom false, both the caller and the new panel stay visible.
                if (needHideFrom && from != null)
                {
                    from.IHide();
                }

                // from is handed to the panel as the one to return to: WPanel stores it, and
                // ToBack later shows it again.
                panel.IShow(from, onStartShowTween, param);

                // Places the panel directly after from among its siblings, so Unity UI draws it
                // above from. For example, from at index 2 puts the panel at 3.
                if (from != null)
                {
                    int siblingIndex = from.GetGameObject().transform.GetSiblingIndex();
                    panel.GetGameObject().transform.SetSiblingIndex(siblingIndex + 1);
                }
            }
            return panel;
        }
    }
}
