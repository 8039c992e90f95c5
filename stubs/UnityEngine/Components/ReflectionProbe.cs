// Stand-in for UnityEngine's ReflectionProbe, LayerMask and the UnityEngine.Rendering probe enums
// (Unity engine is not on this machine). Nothing is rendered: the values set are stored.
namespace UnityEngine.Rendering
{
    public enum ReflectionProbeMode
    {
        Baked = 0,
        Realtime = 1,
        Custom = 2,
    }

    /// <summary>
    /// Empty in this stub, so only the default 0 can be held; Unity names OnAwake, EveryFrame and
    /// ViaScripting.
    /// </summary>
    public enum ReflectionProbeRefreshMode
    {
    }

    /// <summary>
    /// Empty too; Unity has AllFacesAtOnce, IndividualFaces and NoTimeSlicing.
    /// </summary>
    public enum ReflectionProbeTimeSlicingMode
    {
    }

    /// <summary>
    /// Unity also has SolidColor.
    /// </summary>
    public enum ReflectionProbeClearFlags
    {
        Skybox = 1,
    }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.value = intVal;
            return mask;
        }
    }

    public class ReflectionProbe : Behaviour
    {
        public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
        public Vector3 center { get; set; }
        public ReflectionProbeMode mode { get; set; } = ReflectionProbeMode.Baked;
        public Texture customBakedTexture { get; set; }
        public bool boxProjection { get; set; }
        public float blendDistance { get; set; } = 1f;
        public ReflectionProbeRefreshMode refreshMode { get; set; }
        public ReflectionProbeTimeSlicingMode timeSlicingMode { get; set; }
        public int importance { get; set; } = 1;
        public float intensity { get; set; } = 1f;
        public int resolution { get; set; } = 128;
        public bool hdr { get; set; } = true;
        public float shadowDistance { get; set; } = 100f;
        public ReflectionProbeClearFlags clearFlags { get; set; } = ReflectionProbeClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
    }
}
