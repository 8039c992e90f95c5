/*
 * Holds one ReflectionProbeSettings instance that probes in Group mode take by reference during
 * edit-mode renders, so a change here reaches all of them on their next sync. The probeAction
 * field stores a chosen bulk action for the group's probes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cubemapper
{
	[ExecuteInEditMode]
	public class CubemapperGroup : MonoBehaviour
	{
		public enum ProbeActions{BakeSelectedToFile, SelectAllProbes, UnselectAllProbes};
		public ProbeActions probeAction;
		[SerializeField]
		public ReflectionProbeSettings customSettings;

		/// <summary>
		/// Creates customSettings if absent, then copies values rather than the reference, so later
		/// edits to newSetting stay separate; customBakedTexture, refreshMode, timeSlicingMode and
		/// customIncludeDynamicObjects are left as they were.
		/// </summary>
		public void MatchSettings (ReflectionProbeSettings newSetting)
		{
			if(customSettings == null) {
				customSettings = new ReflectionProbeSettings ();
			}
			customSettings.mode                 = newSetting.mode;
			customSettings.boxProjection        = newSetting.boxProjection;
			customSettings.blendDistance        = newSetting.blendDistance;
			customSettings.importance           = newSetting.importance;
			customSettings.intensity            = newSetting.intensity;
			customSettings.resolution           = newSetting.resolution;
			customSettings.hdr                  = newSetting.hdr;
			customSettings.shadowDistance       = newSetting.shadowDistance;
			customSettings.clearFlags           = newSetting.clearFlags;
			customSettings.backgroundColor      = newSetting.backgroundColor;
			customSettings.cullingMask          = newSetting.cullingMask;
			customSettings.useOcclusionCulling  = newSetting.useOcclusionCulling;
			customSettings.nearClipPlane        = newSetting.nearClipPlane;
			customSettings.farClipPlane         = newSetting.farClipPlane;
		}
	}
}
