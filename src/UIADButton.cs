/*
 * Enables the main-page free-coin ad button only when a main-page video is available, ads are not
 * turned off and PlayerData allows free coins. Newbies always get it disabled. The check runs at
 * Start and then every 3 seconds. When AdManager.ENABLE is off, the whole object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIADButton : MonoBehaviour {
    public MultiImageButton button;
    float _runtime;
    // Use this for initialization
    void Start () {
        if (PlayerData.instance.newBie)
        {
            button.interactable = false;
        }else
        {
            button.interactable = AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds && PlayerData.instance.CanGetFReeCoin();
        }
        if (!AdManager.ENABLE) {
            gameObject.SetActive(false);
        }
    }

    void Update () {
        if (!AdManager.ENABLE) {
            return;
        }
        if(!PlayerData.instance.newBie)
        {
            // Newbies are never rechecked, so their button stays disabled.
            _runtime += Time.deltaTime;
            if (_runtime > 3.0f)
            {
                button.interactable = AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds && PlayerData.instance.CanGetFReeCoin();
                _runtime = 0f;
            }
        }
	}
}
