/*
 * Component with no members, used only to mark a GameObject.
 */
using UnityEngine;

namespace Cubemapper
{
	public class CubemapperGroupContainer : MonoBehaviour
	{
		
	}
}
