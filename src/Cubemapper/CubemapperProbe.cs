/*
 * Keeps the ReflectionProbe on the same GameObject in line with settings taken either from a
 * CubemapperGroup or from this component's own customSettings. While not playing, every
 * OnRenderObject call re-applies them, so inspector or group edits show up on the next editor
 * render; in play mode the probe changes only when SyncProbeSettings is called. An optional wire
 * box shows the probe bounds in the scene view.
 */
using UnityEngine;

namespace Cubemapper
{
	[ExecuteInEditMode]
	public class CubemapperProbe : MonoBehaviour
	{
		public enum ProbeSettingsMode{Group, Custom};
		public ProbeSettingsMode settingsMode;
		public CubemapperGroup group;
		[SerializeField]
		public ReflectionProbeSettings customSettings;
		[SerializeField]
		public ReflectionProbeSettings settings;
		public bool showBoundingBoxGizmo;
		ReflectionProbe probe;

		void OnDrawGizmos ()
		{
			if (!showBoundingBoxGizmo)
				return;

			// The probe is fetched on every draw, so a removed or added probe component is noticed
			// without caching.
			probe = GetComponent<ReflectionProbe> ();
			if (probe == null)
				return;
			if (probe.size == Vector3.zero) {
				return;
			}
			Gizmos.color = new Color (1, 0.8980392f, 0.5803922f, 0.5019608f);
			// The box center is the probe's local offset added to the world position; rotation and
			// scale are not applied.
			Gizmos.DrawWireCube (probe.center + transform.position, probe.size);
		}

		void OnEnable ()
		{
		
		}

		void OnRenderObject ()
		{
			if (!Application.isPlaying) {
				SyncProbeSettings ();
			}
		}

		public void SyncProbeSettings ()
		{
			// Group mode without an assigned group falls back to customSettings; in either case
			// settings is the same instance, not a copy.
			if (settingsMode == ProbeSettingsMode.Group && group != null) {
				settings = group.customSettings;
			} else {
				settings = customSettings;
			}
			// Adds a ReflectionProbe when missing, so every call leaves one on this GameObject.
			ReflectionProbe p = GetComponent<ReflectionProbe> ();
			if (p == null) {
				p = gameObject.AddComponent<ReflectionProbe> ();
			}
			if (settings.mode == ReflectionProbeSettings.ReflectionMode.Baked) {
				p.mode = UnityEngine.Rendering.ReflectionProbeMode.Baked;
			} else if (settings.mode == ReflectionProbeSettings.ReflectionMode.Realtime) {
				p.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
			} else if (settings.mode == ReflectionProbeSettings.ReflectionMode.Custom) {
				p.mode = UnityEngine.Rendering.ReflectionProbeMode.Custom;
				// The custom texture is assigned only in Custom mode; other modes leave the
				// probe's existing texture as it was.
				p.customBakedTexture = settings.customBakedTexture;
			}
			p.boxProjection = settings.boxProjection;
			p.blendDistance = settings.blendDistance;
			p.refreshMode = settings.refreshMode;
			p.timeSlicingMode = settings.timeSlicingMode;
			p.importance = settings.importance;
			p.intensity = settings.intensity;
			p.resolution = settings.resolution;
			p.hdr = settings.hdr;
			p.shadowDistance = settings.shadowDistance;
			p.clearFlags = settings.clearFlags;
			p.backgroundColor = settings.backgroundColor;
			p.cullingMask = settings.cullingMask;
			p.nearClipPlane = settings.nearClipPlane;
			p.farClipPlane = settings.farClipPlane;
		}
	}
}
