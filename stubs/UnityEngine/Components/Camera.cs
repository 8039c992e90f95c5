// Stand-in for UnityEngine's Camera and RectTransformUtility (Unity engine is not on this machine). Nothing is rendered:
// the values set are stored; the screen-space conversions are not computed.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first live, active and enabled camera whose object is tagged MainCamera, else null.
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                if (tagged == null)
                {
                    return null;
                }
                foreach (GameObject go in tagged)
                {
                    Camera cam = go == null ? null : go.GetComponent<Camera>();
                    if (cam != null && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public Matrix4x4 worldToCameraMatrix { get; set; } = Matrix4x4.identity;

        public Vector3 WorldToScreenPoint(Vector3 position) => Vector3.zero;

        public Vector3 ScreenToWorldPoint(Vector3 position) => Vector3.zero;

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => Vector2.zero;
    }
}
