/*
 * On the first Start of the session, tracked by a static flag, shows a home-page interstitial ad.
 * Each time, it shows the garage image for the vehicle in use.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectGarage : MonoBehaviour {
    public Sprite[] vehicleSprites;
    public Image    selectGarage;
    public static bool showStartInterstitial = false;

	// Use this for initialization
	void Start () {
        if(showStartInterstitial == false) {
            AdManager.instance.curAd.ShowInterstitial(AlneNorAd.PAGE_HOME, 0, 0);
            Debug.Log("Show Start Interstitial");
            showStartInterstitial = true;
        }
        
        // curUseVehicle counts from 1: vehicle 1 uses vehicleSprites[0].
        selectGarage.sprite = vehicleSprites[PlayerData.instance.curUseVehicle - 1];
    }

	// Update is called once per frame
	void Update () {
	
	}

}
