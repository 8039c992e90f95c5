// Stand-in for UnityEngine.SceneManagement (Unity engine is not on this machine). No scene content is
// loaded: a load destroys the old roots (not DontDestroyOnLoad ones) at the end of the frame, then
// EngineLoop.SceneBuilder builds the new scene and sceneLoaded fires.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;

        public string name => m_name;
    }

    public enum LoadSceneMode
    {
        Single = 0
    }

    public static class SceneManager
    {
        internal static string s_active = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { m_name = s_active };

        public static void LoadScene(string sceneName) => EngineLoop.s_pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { m_scene = sceneName, m_frame = Time.frameCount };
            EngineLoop.s_asyncLoads.Add(op);
            return op;
        }

        internal static void RaiseLoaded(string name)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (Delegate d in sceneLoaded.GetInvocationList())
            {
                try
                {
                    ((Action<Scene, LoadSceneMode>)d)(new Scene { m_name = name }, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                }
            }
        }

        internal static void ResetAll()
        {
            s_active = "";
            sceneLoaded = null;
        }
    }
}
