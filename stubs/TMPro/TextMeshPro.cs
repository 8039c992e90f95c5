// Stand-in for TextMesh Pro's TextMeshPro component (TMPro; the package is not on this machine):
// it stores its text and draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
    }
}
