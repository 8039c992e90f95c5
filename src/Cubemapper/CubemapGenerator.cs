/*
 * Component that removes its own GameObject once play mode starts.
 */
using UnityEngine;
using Cubemapper;

namespace Cubemapper
{
	public class CubemapGenerator : MonoBehaviour
	{
		void Start ()
		{
			Destroy (gameObject);
		}
	}
}
