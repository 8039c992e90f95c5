/*
 * Static helpers for turning file-system paths into project-relative Unity paths, checking and
 * searching output locations, and cleaning names for use as file names. The public static fields
 * hold the default locations of the settings asset and of the generated cubemap and texture
 * folders, which CubemapperSettings repeats as its own defaults.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

namespace Cubemapper
{
	public class CMFile : MonoBehaviour
	{
		public static readonly string SETTINGS_PATH = "Assets/Resources/Cubemapper/CubemapperSettings.asset";
		public static string CUBEMAP_OUTPUT_PATH = "Assets/Cubemapper/Generated Cubemaps";
		public static string PNG_OUTPUT_PATH = "Cubemapper/Generated Cubemap Textures";

		/// <summary>
		/// Splits on both slash kinds and keeps segments from the first Assets on, so
		/// "C:\Proj\Assets\Tex\a.png" becomes "Assets/Tex/a.png", or "Tex/a.png" when
		/// includeAssetsFolder is false; with no Assets segment the result is null.
		/// </summary>
		public static string MakeUnityPath (string rawPath, bool includeAssetsFolder = true)
		{
			string[] splitString = rawPath.Split (new char[]{ '\\', '/' });
			string unityPath = null;
			bool foundAssets = false;
			for (int i = 0; i < splitString.Length; i++) {
				string s = splitString [i];
				if (s == "Assets") {
					foundAssets = true;
				}
				if (foundAssets) {
					// This skips every segment named Assets after the first match too, not just
					// the first one.
					if(s == "Assets" && !includeAssetsFolder) continue;
					unityPath += splitString [i] + "/";
				}
			}
			if (!string.IsNullOrEmpty (unityPath)) {
				if (unityPath.Trim ().EndsWith ("/") || unityPath.Trim ().EndsWith ("\\")) {
					// The loop leaves a trailing slash, and TrimEnd removes every trailing copy of
					// that last character.
					unityPath = unityPath.TrimEnd (unityPath [unityPath.Length - 1]);
				}
			}
			return unityPath;
		}

		public static bool VerifyPath (string path)
		{
			if (string.IsNullOrEmpty (path)) {
				return false;
			}
			string directory = Path.GetDirectoryName (path);
			if (string.IsNullOrEmpty (directory)) {
				return false;
			}
			return true;
		}

		public static string FindCubemapPath (string path, string extension, string targetFileName)
		{
			// The extension argument is used as a search pattern such as "*.cubemap"; if several
			// files share the base name, the last one listed wins.
			string[] files = Directory.GetFiles (path, extension);
			string result = null;
			foreach (string file in files) {
				string fname = Path.GetFileNameWithoutExtension (file);
				if (fname == targetFileName) {
					result = file;
				}
			}
			return result;
		}

		public static string RemoveSpecialCharacters(string str)
		{
			// Each run of other characters becomes one space, so "my-probe#1" gives "my probe 1".
			return Regex.Replace(str, "[^a-zA-Z0-9_.]+", " ", RegexOptions.None);
	    }
	}
}
