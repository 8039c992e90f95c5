// Stand-in for UnityEngine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame and AsyncOperation (Unity engine is not on this machine).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal object m_wait;
        internal int m_frame;
        internal bool m_atEndOfFrame;
        internal float m_until;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds) => m_seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        internal string m_scene;
        internal int m_frame;

        /// <summary>
        /// Progress jumps from 0 to 1 here, whereas Unity reports values in between while the scene
        /// loads.
        /// </summary>
        public float progress => m_done ? 1f : 0f;
    }
}
