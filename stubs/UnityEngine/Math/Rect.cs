// Stand-in for UnityEngine's Rect (Unity engine is not on this machine).
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }
}
