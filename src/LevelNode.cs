/*
 * Drives one entry on the level-selection screen, from setup to what happens when it is tapped.
 * Awake looks up the child widgets, but only for normal numbered nodes, and wires the button to
 * OnEnterLevel. Special nodes bind their level in Start. Init sets the lock and pass markers and
 * tints the current level by comparing the vehicle's top speed with the level's speed band. It
 * also sets the isImpossible and isdifficult flags. OnEnterLevel reads those flags, so Init must
 * run before a tap; depending on the group, the tap plays a video ad, opens a mode, shows a
 * difficulty warning or loads the level.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class LevelNode : MonoBehaviour 
{
    Text          _txtName            = null;
    Text          _txtMisson          = null;
    Image         _imgLock            = null;
    Image         _imgRule            = null;
    Image         _imgPass            = null;
    Image         _imgPanel           = null;

    LevelInfo     _levelInfo          = null;
    /// <summary>
    /// 0 marks a normal numbered node; a positive value is a level group bound in Start; -1 shows
    /// group 1 only to new players; 1001 and 1031 get their own click handling.
    /// </summary>
    public int          specailLevelGroup = 0;
    public Sprite passSprite;
    public Sprite[]     ruleSprite;
    
    //过关条件是否有难度
    bool isImpossible  = false;
    /// <summary>
    /// Both flags are set only for the node of the player's current level and are cleared at each
    /// Init; OnEnterLevel uses them to decide whether to warn before loading.
    /// </summary>
    bool isdifficult = false;
    

    void Awake()
    {
        _imgPanel = this.gameObject.GetComponent<Image>();

        // Special nodes skip these lookups, so their text and icon fields stay null and the lock,
        // pass and rule code in Init is skipped for them.
        if (specailLevelGroup == 0)
        {
            _txtName = this.transform.FindChild<Text>("Text_Name");
            _txtMisson = this.transform.FindChild<Text>("Text_Misson");
            // Mission text starts empty so that only the current level can show a warning line.
            _txtMisson.text = string.Empty;
            _imgLock = this.transform.FindChild<Image>("Icon_Lock");
            _imgRule = this.transform.FindChild<Image>("Rule");
            _imgPass = this.transform.FindChild<Image>("Icon_Pass");
           
        }
        MultiImageButton button = this.transform.GetComponent<MultiImageButton>();

        // Awake assumes a MultiImageButton sits on the same object and does no null check.
        button.onClick.AddListener(OnEnterLevel);
    }

    void Start ()
    {
        // Nothing else calls Init for special nodes, so they bind themselves here with index 0.
        if (specailLevelGroup > 0)
        {
            LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(specailLevelGroup);
            if (levelInfo != null)
            {
                this.Init(0, levelInfo);
            }
       }else if (specailLevelGroup == -1)
        {
            // For non-newbies a -1 node is never initialised and its _levelInfo stays null.
            if (PlayerData.instance.newBie == true)
            {
               
                this.Init(0, LevelManager.instance.GetLevelFromGroup(1));
            }
        }
    }

    public void Init(int index, LevelInfo levelInfo)
    {
        // Null infos or groups of zero or below leave the node's previous state and flags
        // untouched.
        if (levelInfo == null || levelInfo.group <= 0)
        {
            return;
        }
        isImpossible = false;
        isdifficult = false;
        _levelInfo = levelInfo;

        if (_txtName != null)
        {
            _txtName.text = index.ToString();
        }

        //当前关卡判断难度--添加特殊标识
        if (_levelInfo.group == PlayerData.instance.curLevel)
        {
            _imgPanel.sprite = passSprite;
            // While either newbie flag is set, the newbie vehicle config is rated instead of the
            // current vehicle's config.
            VehicleCfgInfo vehicleCfg;
            if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
            {
                vehicleCfg = VehicleManager.instance.GetNewBieVehicleInfo();
            }
            else
            {
                vehicleCfg = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curVehicle.id);
            }
            // Top speed below minSpeed is impossible (red, text 145); top speed from minSpeed up
            // to but not including maxSpeed is difficult (orange, text 146); anything higher is
            // normal. With minSpeed 100 and maxSpeed 150, speeds of 90, 120 and 150 fall into
            // those three cases in turn.
            var topSpeed = vehicleCfg.maxAttr[(int)VehicleAttr.Speed];
            if (topSpeed < _levelInfo.minSpeed)
            {
                _imgPanel.color = Color.red;
                if (_txtName != null)
                {
                    _txtName.color = Color.red;
                    _txtMisson.color = Color.red;
                    _txtMisson.text = Language.instance.GetText(145);
                }
                this.isImpossible = true;
            }
            else if (topSpeed >= _levelInfo.minSpeed && topSpeed < _levelInfo.maxSpeed)
            {
                _imgPanel.color = new Color(1, 0.54117649f, 0);//橙
                if (_txtName != null)
                {
                    _txtName.color = new Color(1, 0.25882354f, 0);//橙
                    _txtMisson.color = new Color(1, 0.25882354f, 0);
                    _txtMisson.text = Language.instance.GetText(146);
                }
                this.isdifficult = true;
            }
            else
            {
                _imgPanel.sprite = passSprite;
                _imgPanel.color = Color.white;
                if (_txtName != null)
                {
                    _txtMisson.text = string.Empty;//不要显示那几个字
                    _txtName.color = new Color(1, 1, 1);
                }
            }
        }
        else
        {
            // Other levels only reset the panel tint; their name colour is set further down.
            _imgPanel.color = Color.white;
        }

        if (specailLevelGroup == 0)
        {
            // The lock icon is shown whenever the group is not unlocked, independent of its
            // position relative to the current level.
            _imgLock.gameObject.SetActive(!PlayerData.instance.IsUnlock(_levelInfo.group));

            // Levels up to the current one show their rule icon; only those strictly below it also
            // get the pass icon, the pass sprite and a pale yellow name.
            if (_levelInfo.group <= PlayerData.instance.curLevel)
            {
                if (_levelInfo.group < PlayerData.instance.curLevel   )
                {
                    _imgPass.gameObject.SetActive(true);
                    _imgPanel.sprite = passSprite;
                    _txtName.color = new Color(1, 0.921568632f, 0.5843137503f);
                }

                // The enum value of levelType indexes ruleSprite directly, so the array needs one
                // slot for every level type used.
                Sprite ruleIcon = ruleSprite[(int)_levelInfo.levelType];

                if (ruleIcon != null)
                {
                    _imgRule.sprite = ruleSprite[(int)_levelInfo.levelType];
                   
                }
            }
        }
    }

    void Update()
    {
    }

    void OnEnterLevel()
    {
        SoundManger.instance.PlayClickSound();
        // Group 1001 is the video bonus. It offers a video through dialog 48 only if a video is
        // ready and noAds is off. The level loads from the video callback whatever cmd is.
        // Otherwise dialog 57 shows with an empty callback.
        if (this.specailLevelGroup == 1001)
        {
            if (AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN) && PlayerData.instance.noAds == false)
            {
                WPanelInterface panelInterface = TSingleton<UIManagerT>.Singleton.ShowWindow("CommonWindowPanel");
                panelInterface.GetGameObject().GetComponent<UICommonWnd>().Show(48, delegate ()
                {
                    AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, delegate (int cmd)
                    {
                        LevelManager.instance.LoadLevel(_levelInfo);
                    });

                });
            }
            else
            {
                WPanelInterface panelInterface = TSingleton<UIManagerT>.Singleton.ShowWindow("CommonWindowPanel");
                panelInterface.GetGameObject().GetComponent<UICommonWnd>().Show(57, delegate ()
                {
                });
            }
        }
        else if (_levelInfo.special == true)
        {
            // The group is recorded before any mode window opens.
            PlayerData.instance.lastLevelType = specailLevelGroup;

            // Group 1031 opens multiplayer, but only once the player has a non-empty name;
            // otherwise the naming window opens.
            if (specailLevelGroup == (int)LevelType.MUILTPLAYER)
            {
                //进入联机处理--先判断有无昵称
                if (PlayerData.instance.playerName.Length > 0)
                {
                    MainPanel.instance.OpenMuiltPlayerModel();
                }
                else
                {
                    TSingleton<UIManagerT>.Singleton.ShowWindow("ComeUpName");
                }
            }
            else
            {
                MainPanel.instance.OpenSpecailLevelModel();
            }
        }
        else
        {
            bool unlock = PlayerData.instance.IsUnlock(_levelInfo.group);

            // A tap on a locked level does nothing.
            if (unlock == true)
            {
                // Impossible levels always open the difficulty window with true. Difficult levels
                // open it with false only while showUIdiff is set, and otherwise load directly.
                if (isImpossible == true)
                {
                    TSingleton<UIManagerT>.Singleton.ShowWindow("LevelDifficultyWindowPanel");
                    UILevelDifficlty.instance.SetInfo(_levelInfo, true);
                }
                else if (isdifficult == true)
                {
                    if (PlayerData.instance.showUIdiff == true)
                    {
                        TSingleton<UIManagerT>.Singleton.ShowWindow("LevelDifficultyWindowPanel");
                        UILevelDifficlty.instance.SetInfo(_levelInfo, false);
                    }
                    else
                    {
                        LevelManager.instance.LoadLevel(_levelInfo);    
                    }
                }
                else
                {
                    LevelManager.instance.LoadLevel(_levelInfo);
                }
                
            }
        }
    }


   

}
