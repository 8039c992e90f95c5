/*
 * Draws one debug shape at a point in a given color; it calls Gizmos, so it belongs inside
 * gizmo-drawing callbacks such as OnDrawGizmos.
 */
using UnityEngine;
using ExitGames.Client.Photon;

namespace ExitGames.Client.GUI
{
	public class GizmoTypeDrawer
		
	{
		
		/// <summary>Visualizes a simple gizmo to be drawn as debug information.</summary>
		/// <param name="center">Center of the gizmo.</param>
		/// <param name="size">Size of the gizmo.</param>
		public static void Draw(Vector3 center, GizmoType type, Color color, float size){

			Gizmos.color = color;

			switch(type) {
			case GizmoType.Cube:
				Gizmos.DrawCube (center, Vector3.one * size);
				break;
			case GizmoType.Sphere:
				// Size is a diameter for spheres, so size 2 gives a cube 2 wide and a sphere of
				// radius 1, with equal extent.
				Gizmos.DrawSphere (center, size * 0.5f);
				break;
			case GizmoType.WireCube:
				Gizmos.DrawWireCube (center, Vector3.one * size);
				break;
			case GizmoType.WireSphere:
				Gizmos.DrawWireSphere (center, size * 0.5f);
				break;
			// Other values draw nothing, but Gizmos.color has already been changed.
			default:
				break;
			}

		}
	}
}
