/*
 * Fills the loading slider from 0 to 1 over about 3 seconds, then loads StartGarage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLoading : MonoBehaviour
{
    public Slider loadignSlider;
    void Start()
    {
        loadignSlider.value = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        loadignSlider.value = Mathf.MoveTowards(loadignSlider.value, 1.0f, Time.deltaTime / 3.0f);
        // MoveTowards stops exactly at 1.0, so this exact comparison is eventually met.
        if (loadignSlider.value == 1.0f)
        {
            SceneManager.LoadScene("StartGarage");
        }
    }
}
