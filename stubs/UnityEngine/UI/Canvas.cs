// Stand-in for UnityEngine's Canvas, CanvasGroup and UIVertex (Unity engine is not on this machine).
// Store what is set; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
