/*
 * Asset for editor-wide options: global probe settings, bounds display, the open menu, placement
 * of new nodes, and output folders whose defaults match CMFile's.
 */
using UnityEngine;

namespace Cubemapper
{
    public class CubemapperSettings: ScriptableObject
    {
		public bool showBoundingBox;
		public ReflectionProbeSettings globalSettings;
		public string				currentMenu = "Build";
		public bool					centerNewNodes = true;
		public float 				newNodeDistance = 2;
		public string 				outputPathCubemaps = "Assets/Cubemapper/Generated Cubemaps";
		public string 				outputPathPNG = "Cubemapper/Generated Cubemap Textures";
    }
}
