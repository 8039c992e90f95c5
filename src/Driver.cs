/*
 * On start, names StartGarage as the scene to follow, then loads the loading scene.
 */
using UnityEngine;

public class Driver : MonoBehaviour
{
    void Start()
    {
		SceneLoader.sceneToBeLoaded = "StartGarage";
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
