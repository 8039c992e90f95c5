/*
 * Serializable set of probe values that CubemapperProbe writes onto a Unity ReflectionProbe and
 * that CubemapperGroup copies between instances; the initializers give new instances their
 * starting values.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Cubemapper
{
	[Serializable]
	public class ReflectionProbeSettings
	{
		public ReflectionMode mode;
		public Cubemap customBakedTexture;
		public bool boxProjection;
		public bool customIncludeDynamicObjects;
		public ReflectionProbeRefreshMode refreshMode;
		public ReflectionProbeTimeSlicingMode timeSlicingMode;

		public int importance = 1;
		public float intensity = 1;
		public float blendDistance = 1;
		public int resolution = 128;
		public bool hdr = true;
		public float shadowDistance = 100;
		public ReflectionProbeClearFlags clearFlags = ReflectionProbeClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		/// <summary>
		/// -1 sets every bit, so all layers are rendered.
		/// </summary>
		public LayerMask cullingMask = -1;
		public bool useOcclusionCulling = true;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		/// <summary>
		/// Parallel to m_ResSizes: index 2 gives label "128x128" and size 128, the default
		/// resolution.
		/// </summary>
		[HideInInspector]
		public string[] m_Resolutions = new string[]
		{
			"32x32",
			"64x64",
			"128x128",
			"256x256",
			"512x512",
			"1024x1024",
			"2048x2048"
		};

		[HideInInspector]
		public int[] m_ResSizes = new int[]
		{
			32,
			64,
			128,
			256,
			512,
			1024,
			2048
		};

		/// <summary>
		/// m_ClearFlagSelected is an index into these two labels.
		/// </summary>
		[HideInInspector]
		public string[] m_ClearFlagOptions = new string[2]
		{
			"Skybox",
			"Solid Color"
		};

		[HideInInspector]
		public int m_ClearFlagSelected;

		/// <summary>
		/// This order differs from Unity's ReflectionProbeMode, so CubemapperProbe maps each value
		/// explicitly instead of casting.
		/// </summary>
		public enum ReflectionMode
		{
			Baked,
			Custom,
			Realtime
		}
	}
}
