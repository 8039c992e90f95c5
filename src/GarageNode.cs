/*
 * Drives one garage card. Init fills the card from config and player data, and a click either
 * previews a bike or selects or buys a glove. For bikes, a click goes through GaragePanel to
 * refresh the selection and load the model. For gloves, a click changes PlayerData and then asks
 * GarageInfos to rebuild every card, so each card shows the new selection and ownership.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ClientCore;
using UnityEngine.SocialPlatforms;

public class GarageNode : MonoBehaviour
{    
    public Button Btn;
    public Text txtBikeName;
    public Text txtGlovePrice;
    public Image imgSelect;
    public Image imgGloveLock;
    public Image imgBikeIcon;
    public Image imgGloveIcon;
    public Image imgGloveBoughtIcon;
    public Image imgPriceBg;
    public GameObject redDot;
    public Sprite[] bikeSprites;
    public Sprite[] gloveSprites;
    public Sprite[] selectSprites;
    private int infoid;
    private GaragePanelType curType;
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// The branch is chosen by the static GaragePanel.garagePanelType, and the type argument is
    /// only stored. Sprites are indexed with id-1, so id 1 uses element 0, and the sprite arrays
    /// need at least as many entries as there are config rows.
    /// </summary>
    public void Init(GaragePanelType type, int id)
    {
        infoid = id;
        curType = type;
        if(GaragePanel.garagePanelType == GaragePanelType.Bike)
        {
            VehicleCfgInfo cinfo = VehicleManager.instance.GetVehicleInfo(id);
            imgGloveIcon.gameObject.SetActive(false);
            imgGloveBoughtIcon.gameObject.SetActive(false);
            imgBikeIcon.sprite = bikeSprites[id - 1];
            imgSelect.sprite = selectSprites[0];
            // Only the bike matching the panel's current id shows the selection frame. That frame
            // uses the first selection sprite; gloves use the second.
            imgSelect.gameObject.SetActive(GaragePanel.instance._curId == cinfo.id);

            VehicleInfo boughtInfo = PlayerData.instance.GetBoughtVehicle(cinfo.id);
            imgGloveLock.gameObject.SetActive(boughtInfo == null);
            txtGlovePrice.gameObject.SetActive(false);
            txtBikeName.text = cinfo.name;
            txtBikeName.gameObject.SetActive(true);
            imgPriceBg.gameObject.SetActive(true);
            //红点
            redDot.SetActive(boughtInfo == null && cinfo.id != 3 && cinfo.id != 10 && PlayerData.instance.gold >= cinfo.gold && PlayerExpManager.instance.GetPlayerLever() >= cinfo.level);
        }
        else if (GaragePanel.garagePanelType == GaragePanelType.Glove)
        {
            GloveCfgInfo cinfo = GloveManager.instance.GetGloveInfo(id);
            imgBikeIcon.gameObject.SetActive(false);
            imgSelect.sprite = selectSprites[1];
            imgSelect.gameObject.SetActive(PlayerData.instance.curUseGlove == cinfo.id);

            // Ownership decides which glove icon shows. An owned glove shows the bought icon with
            // no lock and no price. An unowned glove shows the plain icon, the lock and its price.
            GloveCfgInfo boughtInfo = PlayerData.instance.GetBoughtGlove(cinfo.id);
            if (boughtInfo != null)
            {
                imgGloveBoughtIcon.sprite = gloveSprites[id - 1];
                imgGloveBoughtIcon.gameObject.SetActive(true);
                imgGloveIcon.gameObject.SetActive(false);
                imgGloveLock.gameObject.SetActive(false);
            }
            else
            {
                imgGloveIcon.sprite = gloveSprites[id - 1];
                imgGloveBoughtIcon.gameObject.SetActive(false);
                imgGloveIcon.gameObject.SetActive(true);
                imgGloveLock.gameObject.SetActive(true);
                //RedDot
                redDot.SetActive(PlayerData.instance.gold >= cinfo.price);
            }
            txtBikeName.gameObject.SetActive(false);
            txtGlovePrice.text = cinfo.price + "";
            txtGlovePrice.gameObject.SetActive((boughtInfo == null));
            imgPriceBg.gameObject.SetActive((boughtInfo == null));
        }
        // Each card is a fresh instance from GarageInfos, so Init runs once per button and the
        // listener is added only once.
        Btn.onClick.AddListener(OnEnterItem);
    }

    void OnEnterItem()
    {
        Debug.Log("OnEnterItem,GarageNode:OnEnterItem");
        AndroidJavaObject androidObj=  new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        // Before any garage action, the click calls a static method on an Android Java class with
        // the value 2. Outside Android the Java class cannot be reached.
        androidObj.CallStatic("adkaiguankongzhi", new object[] { 2 });
        
            GaragePanel.instance.PlayClickSound();
        if (GaragePanel.garagePanelType == GaragePanelType.Bike)
        {
            // A bike click only updates the panel selection and loads the bike model. Buying a
            // bike is not handled here.
            GaragePanel.instance.Refresh(infoid);
            VehicleCfgInfo info = VehicleManager.instance.GetVehicleInfo(infoid);
            GaragePanel.instance.LoadMotor(info);
            return;
        }
        else if (GaragePanel.garagePanelType == GaragePanelType.Glove)
        {
            GloveCfgInfo info = GloveManager.instance.GetGloveInfo(infoid);
            if (info != null)
            {
                if (PlayerData.instance.GetBoughtGlove(infoid) != null)
                {
                    // Selecting an owned glove rebuilds every card, including this one. The
                    // rebuild is what moves the selection frame to the newly equipped glove.
                    PlayerData.instance.curUseGlove = infoid;
                    GarageInfos.instance.RefreshGarageInfos();
                }
                else
                {
                    // Buying needs gold at least equal to the price. The glove is recorded as
                    // bought and equipped, the price is taken from gold, the cards are rebuilt
                    // and PlayerData is saved.
                    if (PlayerData.instance.gold >= info.price)
                    {
                        GaragePanel.instance.PlayUnLockSound();
                        Umeng.GA.Buy(info.name, 1, info.price);

                        PlayerData.instance.BuyGlove(info);
                        PlayerData.instance.curUseGlove = info.id;
                        PlayerData.instance.gold -= info.price;
                        GarageInfos.instance.RefreshGarageInfos();

                        PlayerData.instance.Save();
                    }
                    else
                    {
                        int needGold = info.price - PlayerData.instance.gold;
                        IapInfo iapinfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);

                        UIManagerT.Singleton.ShowWindow("CommonWindowPanel").GetGameObject().GetComponent<UICommonWnd>().ShowBuyGold("$ " + iapinfo.price, iapinfo.gold + "", () =>
                        {
                            PlayerData.instance.garageBuyGloveKey = true;
                            PlayerData.instance.garageBuyGloveId = infoid;
                            IapManager.instance.InPurchasing(iapinfo);
                        }, () =>
                        {
                        });
                    }
                }
            }
        }
    }
}
