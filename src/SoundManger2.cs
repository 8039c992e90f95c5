/*
 * Plays one music object at a time. The first instance becomes the singleton, Start loads 18
 * prefabs from Musics named after GlobalMusicName values 0 to 17, and PlayMusic replaces the
 * current player with a new copy.
 */
using UnityEngine;

public class SoundManger2 : MonoBehaviour
{
	static private SoundManger2 _instance;
	static public SoundManger2 instance {
		get { return _instance; }
	}
	void Awake() {
		if (_instance == null) {
			_instance = this;
		}
	}

	private GameObject[] musics = new GameObject[18];
	private GameObject playerObject = null;
	// Use this for initialization
	void Start ()
	{
		InitMusics ();
	}
	void InitMusics ()
	{
		int length = musics.Length;
		for (int i = 0; i<length; i++) {
			musics [i] = (GameObject)Resources.Load ("Musics/" + ((GlobalMusicName)i).ToString ());
		}
	}

	/// <summary>
	/// Destroys the current player before spawning the next, which takes its volume from settings;
	/// a negative name stops playback instead.
	/// </summary>
	public void PlayMusic (GlobalMusicName name,bool isLoop=true)
	{
		if ((int)name >= 0) {
			if (playerObject != null) {
				Destroy(playerObject);
			}
			GameObject go = Instantiate (musics [(int)name]);

			if (go != null) {
				playerObject = go;
				go.GetComponent<AudioSource> ().volume = GlobalSettings.instance.soundVolume;
				go.GetComponent<AudioSource> ().loop = isLoop;
			}
		} else
		{
			StopMusic(name);
		}
	}

	public void StopMusic(GlobalMusicName name){
		if (playerObject != null) {
			Destroy(playerObject);
		}
	}
}
