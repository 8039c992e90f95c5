// Stand-in for Unity Standard Assets' UnityStandardAssets.Utility.FollowTarget (the Standard
// Assets are not on this machine): in LateUpdate it keeps its object at target.position + offset.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;

        public Vector3 offset = new Vector3(0f, 7.5f, 0f);

        private void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
