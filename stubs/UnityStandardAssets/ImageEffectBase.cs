// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.ImageEffectBase (the
// Standard Assets are not on this machine): it holds the material; nothing renders.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        private Material m_Material;

        protected Material material
        {
            get { return m_Material; }
        }
    }
}
