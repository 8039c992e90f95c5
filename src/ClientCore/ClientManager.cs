/*
 * Fetches the shared PrefabPoolManager singleton on construction, initialises it and logs whether
 * it was obtained. The field is static, so every ClientManager shares one reference. Destroy and
 * MainLoop have empty bodies.
 */
using UnityEngine;

namespace ClientCore
{
    public class ClientManager
    {
        static PrefabPoolManager m_PrefabPoolManager;

        public ClientManager(GameObject mainObject)
        {
            m_PrefabPoolManager = TSingleton<PrefabPoolManager>.Singleton;
            if (m_PrefabPoolManager != null)
            {
                m_PrefabPoolManager.Init();
                ToolsFunctions.Log("PrefabPoolManager Initial OK");
            }
            else
            {
                ToolsFunctions.LogError("PrefabPoolManager Initial Error!");
            }
        }
        public void Destroy()
        {

        }

        public void MainLoop(long deltaTimeInMillisecond)
        {
        }
    }
}
