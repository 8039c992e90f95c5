/*
 * Keeps global game state in static fields: the current state (starting as Finished), the game
 * mode and the controller type. It also stores the sound and music switches in PlayerPrefs, so
 * they survive restarts.
 */
using UnityEngine;

public class GameStateManager {

    public static GameState state = GameState.Finished;
	public static GameMode gameMode;
	private static ControllerType _controllerType = ControllerType.GSensor;
	public static System.Action onChangeControllerType;
	/// <summary>
	/// The setter fires onChangeControllerType on every assignment, even when the value does not
	/// change. Subscribers should not expect a real change.
	/// </summary>
	public static ControllerType controllerType
	{
		get{
			return _controllerType;
		}
		set
		{
			_controllerType = value;
			if(onChangeControllerType!=null)
				onChangeControllerType();
		}
	}

	private static string ENABLE_SOUND_KEY = "EnableSound";
	private static string ENABLE_MUSIC_KEY = "EnableMusic";

	/// <summary>
	/// A missing key reads as enabled, so a new install starts with sound on. Only a stored 0 turns
	/// it off, and the setter stores 1 or 0.
	/// </summary>
	public static bool enableSound
	{
		get{
			return (!PlayerPrefs.HasKey(ENABLE_SOUND_KEY) || PlayerPrefs.GetInt(ENABLE_SOUND_KEY) == 1);
		}

		set{
			PlayerPrefs.SetInt (ENABLE_SOUND_KEY, value == false ? 0 : 1);
		}
	}

	public static bool enableMusic
	{
		get{
			return (!PlayerPrefs.HasKey(ENABLE_MUSIC_KEY) || PlayerPrefs.GetInt(ENABLE_MUSIC_KEY) == 1);
		}

		set{
			PlayerPrefs.SetInt (ENABLE_MUSIC_KEY, value == false ? 0 : 1);
		}
	}
}
