/*
 * Shows the four multiplayer modes, marks 101 to 104, and tracks which one is selected. Start
 * makes sure mark 101 is unlocked, restores the last selected mark and reads the player level
 * before drawing. RefreshModel redraws the selection, roadblock, lock and required-level widgets
 * from config and unlock state. SwichLevelType tries to unlock a mode in this order: already
 * unlocked, player level reached, spending an unlock key. If none applies, it starts purchase 23
 * and remembers the mode. IapCallRefresh then selects that remembered mode after the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class MuiltPlayerLevelModel : MonoBehaviour {
    public static MuiltPlayerLevelModel instance
    {
        get
        {
            return TSingletonn<MuiltPlayerLevelModel>.Instance;
        }
    }
    int playerLevel;
    public GameObject selectimg;
    public Image[] roadblocks;
    public Image[] locks;
    public Text[] needlvs;

    public SpecialLevelModelInfo _unLockModelInfo;
    
    int _levelType = 101;

    void Start()
    {
        PlayerData.instance.UnlockSpecilMark(101);
        _levelType = PlayerData.instance.lastMuiltPlayerlevel;
        playerLevel = PlayerExpManager.instance.GetPlayerLever();
        RefreshModel();
    }

    void RefreshModel()
    {

        // Array index i maps to mark 101 + i, so roadblocks, locks and needlvs each need four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            int type = 101 + i;
            SpecialLevelModelInfo modelInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(type);
            if(type==_levelType)
            {
                // The selection marker moves to the parent of that mode's roadblock image.
                selectimg.transform.position = roadblocks[i].gameObject.transform.parent.position; 
            }
            roadblocks[i].gameObject.SetActive(modelInfo.roadblock == 1);
            locks[i].gameObject.SetActive(!PlayerData.instance.IsUnlockSpecilMark(type));

            // The required-level label hides once the player level reaches the requirement, as
            // unlocking in SwichLevelType does, or when the mode is unlocked.
            if (playerLevel >= modelInfo.level || PlayerData.instance.IsUnlockSpecilMark(type))
            {
                needlvs[i].gameObject.SetActive(false);
            }
            else
            {
                needlvs[i].gameObject.SetActive(true);
                needlvs[i].text = Language.instance.GetText(154) + modelInfo.level;

            }

        }
    }

    public void SwichLevelType(int type)
    {
        UnityEngine.Debug.Log("SwichLevelType,");
        SoundManger.instance.PlayClickSound();
        // Tapping the already selected mode only reselects it without any unlock checks.
        if (_levelType != type)
        {
            if (PlayerData.instance.IsUnlockSpecilMark(type))
            {
                SelectMode(type);
                return;
            }



            SpecialLevelModelInfo modelInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(type);
            if (playerLevel >= modelInfo.level)
            {
                PlayerData.instance.UnlockSpecilMark(type);

                SelectMode(type);
                return;
            }

            if (PlayerData.instance.unlockMotorKey > 0)
            {
                // Spending a key unlocks just this mode, then selects it.
                PlayerData.instance.unlockMotorKey--;
                PlayerData.instance.UnlockSpecilMark(type);
                SelectMode(type);
                return;
            }
            // The mode is stored so that IapCallRefresh can select it once the purchase finishes.
            _unLockModelInfo = modelInfo;
            PlayerData.instance.muiltplayerGetkey = true;
            IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(23));
        }
        else
        {
            SelectMode(type);
        }
     
    }

    void SelectMode(int type)
    {
        _levelType = type;
        RefreshModel();
        // The selection is persisted so Start restores it next time.
        PlayerData.instance.lastMuiltPlayerlevel = type;

    }

    public void IapCallRefresh()
    {
        // This depends on _unLockModelInfo having been set by the purchase path of SwichLevelType.
        _levelType = _unLockModelInfo.mark;
        RefreshModel();
    }
}
