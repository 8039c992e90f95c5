/*
 * A component with empty Start and Update; it does nothing at runtime.
 */
using UnityEngine;

public class DebugDraw : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
