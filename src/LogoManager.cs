/*
 * Fades the logo in and out once through iTween, then hands off to StartGarage by setting the
 * scene to load and showing the loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using ClientCore;

public class LogoManager : MonoBehaviour {
    public RawImage imgLogo;

	void Awake () {

    }

    private void FadeComplete()
    {
        SceneLoader.sceneToBeLoaded = "StartGarage";
        TSingleton<UIManagerT>.Singleton.ShowWindow("StartGarageLoadingPanel");
    }

    void FadeUpdate(float val)
    {
        // The angle runs from -90 to 90, so |cos| gives an alpha of 0 at the start, 1 at 0 degrees
        // and 0 again at the end.
        imgLogo.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Cos(val * Mathf.Deg2Rad)));
    }
	// Use this for initialization
	void Start ()
    {
        Screen.sleepTimeout = 180;
        // After a 0.2 second delay the sweep takes 2.3 seconds; FadeUpdate and FadeComplete are
        // called by name on this object.
        object[] data = new object[] { "from", -90f, "to", 90f, "delay", 0.2f, "time", 2.3f, "onupdate", "FadeUpdate", "oncomplete", "FadeComplete" };
        iTween.ValueTo(this.gameObject, iTween.Hash(data));
    }
}
