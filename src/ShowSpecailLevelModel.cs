/*
 * Drives a special-level selection screen made of three choices: a way type (1 or 2), a scene
 * type, and a time type (1–3). The choices are read from and written back to
 * PlayerData.lastSpecilLevel as a three-digit code. Each scene/time pair and way type 2 is gated
 * by an unlock mark, which can be paid for with gold, with a key, or through an in-app purchase.
 * The Swich methods change one choice and call RefreshModel, which redraws the icons, lock labels
 * and time marker; a locked choice goes to UnlockMode instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSpecailLevelModel : MonoBehaviour
{

    /// <summary>
    /// Start overwrites these three selections from the saved code.
    /// </summary>
    private int _wayType = 1;

    private int _sceneType = 1;

    private int _timeType = 1;

    private int playerLevel = 0;

    /// <summary>
    /// Scene type whose highlight is currently drawn; 0 means none yet, which
    /// PlaySceneTypeAnimation treats as a first draw.
    /// </summary>
    private int shownSceneType = 0;


    public Image danxiangIcon;
    public Image shuangxiangIcon;
    public Image sceneSp;
    public Image timeSp;
    public Transform[] sceneTransform;
    public Transform[] timeTransform;
    public Image[] imgLocks;
    public Text[] txtneedLevels;
    public Text[] needGolds;

    /// <summary>
    /// Info for the mark being unlocked; IapCallRefresh reads it, so it must be set first.
    /// </summary>
    public SpecialLevelModelInfo _unLockInfo ;

    public static ShowSpecailLevelModel instance
    {
        get { return TSingletonn<ShowSpecailLevelModel>.Instance; }
    }

    // Use this for initialization
    void Start()
    {
        // Decodes the saved code by digit: 213 gives way 2, scene 1, time 3.
        _wayType = PlayerData.instance.lastSpecilLevel / 100;
        _sceneType = (PlayerData.instance.lastSpecilLevel % 100) / 10;
        _timeType = PlayerData.instance.lastSpecilLevel % 10;

        // The level is read once here; all lock checks compare against this cached value.
        playerLevel = PlayerExpManager.instance.GetPlayerLever();

        RefreshModel();
    }

    void PlaySceneTypeAnimation()
    {
        float lastScenePosY;
        if (shownSceneType == 0)
        {
            // On the first draw, every scene icon takes the selected icon's height.
            lastScenePosY = sceneTransform[_sceneType - 1].position.y;
        }
        else
        {
            // Index (shownSceneType+1)%4 differs by 2 from the highlighted index shownSceneType-1,
            // so it always names an icon still at normal row height; e.g. shown type 2 reads index
            // 3.
            lastScenePosY = sceneTransform[((shownSceneType + 1) % 4)].position.y;
        }
        // Expects four scene icons. All are reset to normal scale and row height, then the
        // selected one is lifted to sceneSp's height and scaled to 1.05.
        for (int i = 0; i <= 3; i++)
        {
            sceneTransform[i].localScale = new Vector3(1.0f, 1.0f, 1.0f);
            sceneTransform[i].position = new Vector3(sceneTransform[i].position.x, lastScenePosY, sceneTransform[i].position.z);
        }
        sceneSp.transform.position = new Vector3(sceneTransform[_sceneType - 1].position.x, sceneSp.transform.position.y, sceneSp.transform.position.z);

        sceneTransform[_sceneType - 1].position = new Vector3(sceneTransform[_sceneType - 1].position.x, sceneSp.transform.position.y, sceneTransform[_sceneType - 1].position.z);
        sceneTransform[_sceneType - 1].localScale = new Vector3(1.05f, 1.05f, 1.05f);
        shownSceneType = _sceneType;
        
    }

    void RefreshLockAndLevel()
    {
        // Four lock slots: slot 0 is mark 2, the way-type-2 unlock, and slots 1–3 are the scene's
        // time types as sceneType*10+i, e.g. 31, 32 and 33 for scene 3.
        for (int i = 0; i <= 3; i++)
        {
            int unlockMark;
            if (i == 0)
            {
                unlockMark = 2;
            }
            else
            {
                unlockMark = _sceneType * 10 + i;
            }
            if (PlayerData.instance.IsUnlockSpecilMark(unlockMark))
            {
                txtneedLevels[i].gameObject.SetActive(false);
                imgLocks[i].gameObject.SetActive(false);
                needGolds[i].gameObject.SetActive(false);
            }
            else
            {
                
                SpecialLevelModelInfo info = LevelManager.instance.GetSpcialLevelModelInfoWithMark(unlockMark);
                // If the player's level is high enough, the lock shows the gold price; if not, it
                // shows the required level after text 154.
                if (playerLevel >= info.level)
                {
                    imgLocks[i].gameObject.SetActive(true);
                    txtneedLevels[i].gameObject.SetActive(false);
                    needGolds[i].gameObject.SetActive(true);
                    needGolds[i].text = info.gold + string.Empty;
                }
                else
                {
                    imgLocks[i].gameObject.SetActive(true);
                    needGolds[i].gameObject.SetActive(false);
                    txtneedLevels[i].gameObject.SetActive(true);
                    txtneedLevels[i].text = Language.instance.GetText(154) + info.level;
                }

            }

        }
    }

    void RefreshModel()
    {
        RefreshLockAndLevel();

        bool noUnlockMode = false;
        if(_wayType == 1)
        {
            danxiangIcon.color = Color.green;
            shuangxiangIcon.color = Color.white;
        }else
        {
            danxiangIcon.color = Color.white;
            shuangxiangIcon.color = Color.green;
        }

        if (shownSceneType != _sceneType)
        {
            PlaySceneTypeAnimation();
        }
        
        // Mark for the current selection, e.g. scene 2 with time 3 gives 23.
        int unlockMark = _sceneType * 10 + _timeType;
        if (PlayerData.instance.IsUnlockSpecilMark(unlockMark))
        {
            timeSp.gameObject.SetActive(true);
            timeSp.transform.position = timeTransform[_timeType - 1].transform.position;
            // This class saves the code only when the selected time type is unlocked.
            PlayerData.instance.lastSpecilLevel = _wayType * 100 + _sceneType * 10 + _timeType;
        }
        else
        {
            // Falls back to the lowest unlocked time type in the scene. noUnlockMode is set after
            // each failed check and cleared on success, so it stays true only if all three are
            // locked. In that case the marker is hidden, _timeType keeps the locked value, and
            // nothing is saved.
            for(int i = 1;i <= 3;i ++)
            {
                unlockMark = _sceneType * 10 + i;
                if (PlayerData.instance.IsUnlockSpecilMark(unlockMark))
                {
                    _timeType = i;
                    timeSp.gameObject.SetActive(true);
                    timeSp.transform.position = timeTransform[_timeType - 1].transform.position;
                    PlayerData.instance.lastSpecilLevel = _wayType * 100 + _sceneType * 10 + _timeType;
                    noUnlockMode = false;
                    break;
                }
                noUnlockMode = true;
            }
        }
        
        if(noUnlockMode)
        {
            timeSp.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Way type 1 is always allowed. Way type 2 needs mark 2; if it is locked, UnlockMode runs and
    /// the switch happens only through IapCallRefresh after a direct unlock.
    /// </summary>
    public void SwichWayType(int type)
    {
        if(_wayType != type)
        {
            if(type == 2)
            {
                if(PlayerData.instance.IsUnlockSpecilMark(type))
                {
                    _wayType = type;
                    RefreshModel();
                }else
                {
                    UnlockMode(2);
                }
            }else
            {
                _wayType = type;
                RefreshModel();
            }
            
        }

    }

    /// <summary>
    /// Scene changes are not gated; RefreshModel then picks an unlocked time type or hides the
    /// marker.
    /// </summary>
    public void SwichSceneType(int type)
    {
        if (_sceneType != type)
        {
            _sceneType = type;
            RefreshModel();
        }
    }

    /// <summary>
    /// Runs even when type is already selected; a locked pair goes to UnlockMode with its mark.
    /// </summary>
    public void SwichTimeType(int type)
    {
        int unlockMark = _sceneType * 10 + type;
        if (PlayerData.instance.IsUnlockSpecilMark(unlockMark))
        {
            _timeType = type;
            RefreshModel();
        }
        else
        {
            UnlockMode(unlockMark);
        }

    }

    /// <summary>
    /// If the level is met, the price is paid in gold. If not, a key plus gold unlocks it. With no
    /// key but enough gold, purchase item 23 is started instead. Any path that is short of gold
    /// opens BuyGold with the shortfall.
    /// </summary>
    void UnlockMode(int unluckid)
    {
        Debug.Log("UnlockMode,ShowSpecailLevelModel");

        _unLockInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(unluckid);

        // Shortfall: a price of 500 with 320 gold gives 180. The value is negative when the player
        // can afford it, but it is only used when gold is short.
        int needGold = _unLockInfo.gold - PlayerData.instance.gold;

        if (playerLevel >= _unLockInfo.level)
        {
            Debug.Log("UnlockMode,ShowSpecailLevelModel1");
            if (PlayerData.instance.gold >= _unLockInfo.gold)
            {
                Debug.Log("UnlockMode,ShowSpecailLevelModel2");
                PlayerData.instance.gold -= _unLockInfo.gold;
                PlayerData.instance.UnlockSpecilMark(_unLockInfo.mark);

                PlayerData.instance.Save();
                IapCallRefresh();
            }
            else
            {
                BuyGold(needGold);
            }
        }
        else
        {
            if (PlayerData.instance.unlockMotorKey > 0)
            {
                Debug.Log("UnlockMode,ShowSpecailLevelModel3");
                if (PlayerData.instance.gold >= _unLockInfo.gold)
                {
                    Debug.Log("UnlockMode,ShowSpecailLevelModel4");
                    PlayerData.instance.gold -= _unLockInfo.gold;
                    --PlayerData.instance.unlockMotorKey;
                    PlayerData.instance.UnlockSpecilMark(_unLockInfo.mark);
                    PlayerData.instance.Save();
                    IapCallRefresh();
                }
                else
                {
                    BuyGold(needGold);
                }
            }
            else
            {
                if (PlayerData.instance.gold >= _unLockInfo.gold)
                {
                    Debug.Log("UnlockMode,ShowSpecailLevelModel5");
                    // Sets the flag and starts purchase item 23; no gold is spent on this path.
                    PlayerData.instance.lvModelIapGetkey = true;
                    IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(23));
                }
                else
                {
                    Debug.Log("UnlockMode,ShowSpecailLevelMode6");
                    BuyGold(needGold);
                }
            }
        }
    }

    void BuyGold(int needGold)
    {
        Debug.Log("BuyGold,ShowSpecailLevelModel");
        // Picks an offer for the shortfall and shows a buy-gold dialog with its price and amount.
        // Confirming starts that purchase, and cancelling does nothing.
        IapInfo iapinfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
        ClientCore.UIManagerT.Singleton.ShowWindow("CommonWindowPanel").GetGameObject().GetComponent<UICommonWnd>().ShowBuyGold("$ " + iapinfo.price, iapinfo.gold + "", () =>
        {
            IapManager.instance.InPurchasing(iapinfo);
        }, () =>
        {
        });
    }

    /// <summary>
    /// Mark 2 selects way type 2; any other mark's last digit is the time type, e.g. 32 gives time
    /// 2. RefreshModel then redraws and saves the code.
    /// </summary>
    public void IapCallRefresh()
    {
        if(_unLockInfo.mark == 2)
        {
            _wayType = 2;
        }else
        {
            _timeType = _unLockInfo.mark % 10;
        }
        RefreshModel();
    }
}
