/*
 * Holds the game's sound effects and plays each one only while GameStateManager.enableSound is
 * true. Every frame after the game reaches Finished, the three engine sources are muted. The
 * friction and low-crash sounds share the hitGuardrail flag, so a scrape starts with a low crash
 * and then continues with the friction loop. The static instance is set in Start, so any caller
 * that runs before this component's Start sees null.
 */
using UnityEngine;
using System.Collections;

public class SoundManger : MonoBehaviour {

	BikeControlEx _bikeControl;

	
	public AudioSource clickSound;

	public AudioSource idleEngine;

	public AudioSource lowEngine;

	public AudioSource highEngine;

	public AudioSource crashSound;

	public AudioSource coinSound;

	public AudioSource startSound;

	public  AudioSource countDownSound;

	public AudioSource overtakeSound;

	public AudioSource lowcrashSound;

	public AudioSource frictionSound;

	public AudioSource completeSound;

	public AudioSource sealSound;

	public AudioSource coinCountSound;

	public float idleSpeed;

	public float shiftUpSpeed;

	private static SoundManger _instance;

	public static SoundManger instance {
		get {
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		// Set in Start, not Awake, so it stays null until the first Start. If several copies
		// exist, the last one to start wins.
		_instance = this;
	}

	// Update is called once per frame
	void Update () {
		// Nothing in this class restores these volumes once they are zeroed.
		if(GameStateManager.state == GameState.Finished) {
			idleEngine.volume = 0;
			lowEngine.volume = 0;
			highEngine.volume = 0;
			return;
		}

		if(!GameStateManager.enableSound) {
			return;
		};


	}

	public void PlayClickSound() {
		if(GameStateManager.enableSound) {
			clickSound.GetComponent<AudioSource>().Play();
		}
	}

	public void PlayCrashSound() {
		if(GameStateManager.enableSound) {
			// The friction loop is stopped and hitGuardrail is cleared first, so the next scrape
			// opens with the low crash again.
			PlayFrictionSound(false);
			crashSound.GetComponent<AudioSource>().Play();
		}
	}

	public void PlayEatCoinSound() {
		if(GameStateManager.enableSound) {
			coinSound.GetComponent<AudioSource>().Play();
		}
	}

	public void PlayStartSound() {
		if(GameStateManager.enableSound) {
			startSound.GetComponent<AudioSource>().Play();
		}
	}

	public void PlayOvertakeSound() {
		if(GameStateManager.enableSound) {
			overtakeSound.Play();
		}
	}

	public void PlayLowcrashSound() {
		// The isPlaying check keeps repeated per-frame calls from restarting the clip.
		if(GameStateManager.enableSound && !lowcrashSound.isPlaying) {
			lowcrashSound.Play();
		}
	}

	/// <summary>
	/// With play true, the first call after a reset plays the low crash and sets hitGuardrail.
	/// Later calls start the friction loop whenever it is not already playing. With play false, the
	/// loop stops and the flag is cleared without checking enableSound.
	/// </summary>
	public void PlayFrictionSound(bool play = true) {
        if (play)
        {
			if (GameStateManager.enableSound && !frictionSound.isPlaying)
            {
				if (!hitGuardrail)
                {
					PlayLowcrashSound();
					hitGuardrail = true;
				} else
                {
					frictionSound.Play();
				}	
            }
		}else
        {
			frictionSound.Stop();
			hitGuardrail = false;
		}
	}

	IEnumerator wait(float waitTime){
		yield return new WaitForSeconds(waitTime);
		hitGuardrail = true;
	}

	public void PlayCompleteSound(bool complete) {
		if(GameStateManager.enableSound) {
			if(complete) {
				completeSound.Play();
			}
		}
	}

	public void PlaySealSound() {
		if(GameStateManager.enableSound) {
			sealSound.Play();
		}
	}
	/// <summary>
	/// True once the low crash has played for the current contact; only PlayFrictionSound(false)
	/// clears it.
	/// </summary>
	bool hitGuardrail;

	public void PlayCoinCount(bool play) {
        if (play)
        {
			if (GameStateManager.enableSound && !coinCountSound.isPlaying)
            {
				coinCountSound.Play();
			}
		}
        else
        {
			// Stopping is not gated by enableSound, so a running count sound can always be halted.
			coinCountSound.Stop();
		}
	}

	public void PlayCountDownSound (bool bPlay) {
		if(bPlay)
		{
			if(GameStateManager.enableSound && !countDownSound.isPlaying)
			{
				countDownSound.Play();
			}
			}
		else
		{
			countDownSound.Stop();
		}
	}

	public void SetCountDownVolume (float volume) {
		// Guarded so the call does nothing if no countdown source is assigned.
		if (countDownSound != null) {
			countDownSound.volume = volume;
		}
	}
}
