// Stand-in for Unity UI's Graphic, MaskableGraphic, Image, RawImage and Text (Unity engine is not on this machine).
// Rendering is absent: these store what is set and draw nothing.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // As in Unity, adding a Graphic gives its object a RectTransform.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        private Color m_Color = Color.white;
        private Material m_Material;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // Without a material of its own a graphic uses the shared default UI material, as in Unity.
        public Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material();
                }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}
