/*
 * Loops forever: disables and re-enables target blinkCount times, 0.12 seconds each way, then
 * waits waitTime seconds. With the defaults, three blinks take 0.72 seconds and are followed by a
 * 5-second pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectBlink : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine(this.StartBlink());
	}

	private IEnumerator StartBlink()
	{
		while (true)
		{
			for (int i = 0; i < this.blinkCount; i++)
			{
				this.target.enabled = false;
				yield return new WaitForSeconds(0.12f);
				this.target.enabled = true;
				yield return new WaitForSeconds(0.12f);
			}
			yield return new WaitForSeconds(this.waitTime);
		}
	}

	private void Update()
	{
	}

	public Behaviour target;

	public int blinkCount = 3;

	public int waitTime = 5;
}
