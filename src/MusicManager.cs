/*
 * Holds one shared set of audio sources. That is a general background track plus four level
 * tracks. PlayLevelMusic chooses a level track from the scene name or the current level's
 * sceneType, and StopLevelMusic stops all four.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    private static MusicManager _instance;
    void Start()
    {
    }

    void Update()
    {
    }

	public static MusicManager instance
	{
		get
		{
			return _instance;
		}
	}

    void Awake()
    {
		// The first instance to wake up is kept, and later instances do not replace it.
		if (_instance == null)
		{
			_instance = this;
		}
    }

    public AudioSource bgMusic;

    public AudioSource bridgeBgm;

    public AudioSource cityBgm;

    public AudioSource desertBgm;

    public AudioSource treeBgm;

    public void PlayMusic()
    {
        // Returning early stops a repeated call from restarting the track.
        if (bgMusic.isPlaying)
        {
            return;
        }
        else
            bgMusic.Play();
    }

    public void StopMusic()
    {
        bgMusic.Stop();
    }

    public void PlayLevelMusic()
    {
        // Only level music checks this setting; PlayMusic does not.
        if (!GameStateManager.enableMusic)
            return;

        // The Grass_Noon scene always gets the tree track, whatever its sceneType is.
        if (SceneManager.GetActiveScene().name == "Grass_Noon")
        {
            treeBgm.Play();
        }
        else
        {
            switch ((int)LevelManager.instance.curLevel.sceneType)
            {
                // Scene types 2 and 5, and any value not listed, play nothing.
                case 0:
                    bridgeBgm.Play();
                    break;
                case 1:
                    desertBgm.Play();
                    break;
                case 2:
                    break;
                case 3:
                    cityBgm.Play();
                    break;
                case 4:
                    treeBgm.Play();
                    break;
                case 5:
                    break;
            }
        }
    }

    /// <summary>
    /// All four tracks are stopped, so the caller doesn't need to know which one is playing.
    /// </summary>
    public void StopLevelMusic()
    {
        bridgeBgm.Stop();
        cityBgm.Stop();
        desertBgm.Stop();
        treeBgm.Stop();
    }
}
