// Stand-in for UnityEngine's rendering types: Renderer, MeshRenderer, SkinnedMeshRenderer, Material,
// Texture, Texture2D, TextureFormat, RenderTexture, Cubemap, Sprite, Graphics and Gizmos
// (Unity engine is not on this machine). Nothing is drawn: the values set are stored.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials;

        public bool enabled { get; set; } = true;

        // A renderer holds one blank material until one is set.
        public Material material
        {
            // Unity's material getter returns an instanced copy of the first material, used by
            // this renderer alone; this stub returns the stored material itself.
            get
            {
                if (_materials == null || _materials.Length == 0)
                {
                    _materials = new[] { new Material() };
                }
                return _materials[0];
            }
            set
            {
                if (_materials == null || _materials.Length == 0)
                {
                    _materials = new[] { value };
                }
                else
                {
                    _materials[0] = value;
                }
            }
        }

        public Material[] materials
        {
            get
            {
                if (_materials == null || _materials.Length == 0)
                {
                    _materials = new[] { new Material() };
                }
                return (Material[])_materials.Clone();
            }
            set
            {
                _materials = value == null ? null : (Material[])value.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetColor(string name, Color value) => _colors[name] = value;

        public void SetTexture(string name, Texture value) => _textures[name] = value;

        public void SetTextureOffset(string name, Vector2 value) => _offsets[name] = value;

        public void SetVector(string name, Vector4 value) => _vectors[name] = value;

        public void SetFloat(string name, float value) => _floats[name] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        /// <summary>
        /// textureFormat and mipChain are ignored here and only the size is kept, whereas Unity
        /// allocates pixel storage in that format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // No screen exists: nothing is read.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Cubemap : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is copied into dest in this stub; Unity renders source into dest through the
        /// material's shader.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
