/*
 * Window that shows one vehicle's sprite and name, with a sale or non-sale label. Its button
 * either loads the garage scene or, when the garage is already open, refreshes the garage panel
 * with this vehicle. ShowCar must run before OpenGarage, because it fills the vehicle config and
 * the buyBike flag that OpenGarage reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowBikeWnd : WWindow {

    public Text txtBikeName;
    public Text txtSale;

    public Image vehicleSprie;
    public Sprite[] vehicleSprites;

    static UIShowBikeWnd _instance;
    VehicleCfgInfo _curVehicleCfg;

    bool buyBike;
    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void ShowCar(int bikeID, bool showSale)
    {
        buyBike = showSale;
        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(bikeID);
        // Sprites are indexed from zero while bike IDs start at 1, so ID 3 uses vehicleSprites[2].
        vehicleSprie.sprite = vehicleSprites[bikeID - 1];
        txtBikeName.text = _curVehicleCfg.name;

        // Text 94 is shown when showSale is false, and text 72 otherwise.
        txtSale.text = showSale == false ? Language.instance.GetText(94) : Language.instance.GetText(72);
    }

    public void OpenGarage()
    {
        // The window is closed first on both branches.
        this.OnExit();
        if (UIController.controlState != UIControlState.Garage)//不在车库
        {
            // These values are written before the scene load. In sale mode the current vehicle is
            // left unchanged.
            PlayerData.instance.buyBike = buyBike;

            if (!buyBike)
            {
                PlayerData.instance.curUseVehicle = _curVehicleCfg.id;
            }
            AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
            PlayerData.instance.enterGarage = true;
            UnityEngine.SceneManagement.SceneManager.LoadScene("StartGarage");
        }
        else
        {
            // Inside the garage the vehicle is switched in place without reloading the scene.
            GaragePanel.instance.Refresh(_curVehicleCfg.id);
            PlayerData.instance.curUseVehicle = _curVehicleCfg.id;

            GaragePanel.instance.LoadMotor(VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle));
        }
    }

    public void OnExit()
    {
        SoundManger.instance.PlayClickSound();
        this.OnDestroy();

    }

}
