/*
 * Builds the end-of-race results screen and pays out its rewards. Show is the entry point. It
 * turns the race statistics into gold per category using coefficients from GoldSettlementManager,
 * updates PlayerData counters and level progress, and picks which follow-up prompt to queue. Most
 * prompts are coroutines started from Show that wait a fixed delay before opening a panel.
 * ShowCoinEffect runs after 2 s to apply lucky or bought multipliers to totalGold, and
 * ShowDoubleCoin then counts the shown total up from tempGold. Button handlers pass control to
 * LevelManager, a scene load or a purchase, and multiplayer results go to MultiSettlement instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ClientCore;
using System;

/// <summary>
/// Results screen component: its serialized fields are assigned in the scene, and its state lives
/// only for the current results display.
/// </summary>
public class UISettlement : MonoBehaviour
{
    public Text txtScore;
    public Text txtDistance;

    public Text txtDisGold;
    public Text txtOvertake;
    public Text txtOverGold;
    public Text txtHighSpeed;
    public Text txtHighGold;
    public Text txtOpposite;
    public Text txtOppoGold;
    public Text txtMission;
    public Text txtMissionGold;
    public Text txtTotalGold;
    public Text txtTotalDiamond;

    public Text txt_reward;

    public Text txtLevelupGold;
    public Text txtLevelupDiamond;
    public Text txtLevelupLevel;

    public Text txtSkipcash;
    public GameObject multiContent;
    public GameObject guideUpMoveObj;
    public GameObject guideUpObj;
    public GameObject guideTryMoveObj;
    public GameObject guideTryObj;
    public GameObject guideTryMark;
    public GameObject guideBuyMoveObj;
    public GameObject guideBuyObj;
    public GameObject distanceInfoGO;
    public GameObject btnGarage;
    public GameObject winCup;
    public GameObject txtFailTip;
    public GameObject reddot;
    public GameObject btnEffect;
    public GameObject contentPanel;
    public GameObject totaldiamondObj;
    public GameObject doubleCoinObj;
    public Transform gameoverImg;
    public Transform nextWin;
    public Transform restartFail;
    public UITweener bottomButtons;
    public UITweener levelupPanel;
    public UITweener guideLuckyPanel;
    public UITweener skipPanel;
    public UITweener disTweener;
    public UITweener overtakeTweener;
    public UITweener hightspeedTweener;
    public UITweener oppositeTweener;
    public UITweener missionTweener;
    public UITweener totalTweener;
    public UIScaler newRecord;
    public UIBackground background;

    /// <summary>
    /// Fetched from contentPanel when ShowContentPanel runs, so it is null until the panel first
    /// plays.
    /// </summary>
    Animation overAnimation;

    /// <summary>
    /// Gold earned per unit of each statistic, read in Show from entries 0 to 3 of the gold
    /// settlement list in this order: distance, overtakes, high-speed time, opposite-lane time.
    /// </summary>
    float distance_coefficient;
    float overtake_coefficient;
    float highSpeed_coefficient;
    float oppositeDirection_coefficient;

    /// <summary>
    /// Gold of the current result after any time-of-day bonus. Coroutines may multiply it further
    /// for display, and the reward paths read it when crediting PlayerData.
    /// </summary>
    public int totalGold;
    /// <summary>
    /// Gold total before any multiplier. ShowDoubleCoin starts counting from it, and HaveDoubleCoin
    /// compares it with totalGold to decide whether a multiplier was applied.
    /// </summary>
    public int tempGold;

    // 金币系数
    public float jinbijiacheng = 1f;

    /// <summary>
    /// Diamonds for this result. Only the first clear of the newest unlocked level adds to it (the
    /// level's cashFirst), and it is credited to PlayerData alongside the gold.
    /// </summary>
    public int missionDiamond;


    // Update is called once per frame
    void Update()
    {
    }

    /// 点击“下一关”按钮
    [ComBind]
    public void GoToNextLevel()
    {
        // The level canvas window is destroyed before LevelManager loads the next level, so the
        // results window is not left over it.
        TSingleton<UIManagerT>.Singleton.DestroyWindow("LevelCanvas");
        LevelManager.instance.GoToNextLevel();
    }

    /// 点击“重新开始”按钮
    [ComBind]
    public void Reset()
    {
        LevelManager.instance.ResetLevel();
    }

    /// <summary>
    /// Only the parameters used by the chosen branch matter. Distance is in kilometres as
    /// displayed, and the times are in seconds. Score feeds experience, not gold.
    /// </summary>
    public void Show(bool win, int gold, float distance = 0, float time = 0, int totalOvertake = 0, float totalSpeedtime = 0, float totalOppositeTime = 0, float score = 0)
    {
        MusicManager.instance.StopLevelMusic();
        BikeControlEx.instance.StopMotoSound();
        // Calls a static method on an Android Java helper class with the argument 2.
        // AndroidJavaObject only works in an Android player.
        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("adkaiguankongzhi", 2);

        // 显示车车升级提示红点
        btnEffect.SetActive(VehicleManager.instance.canLevelUpCurVehicle);
        // The distance is rounded to 2 decimals once. That rounded value is what is shown, paid
        // for and stored as a best distance, e.g. 3.456 becomes 3.46.
        double round_distance = System.Math.Round(distance, 2);
        // The multiplayer path shows MultiSettlement's content and returns early, so none of the
        // gold, experience, statistics or level progress below is applied here.
        if (LevelManager.instance.isMultiplay)
        {
            // 多人游戏结算界面

            background.isActive = true;

            multiContent.gameObject.SetActive(true);
            multiContent.GetComponent<MultiSettlement>().ShowContent(win, gold, distance, time, totalOvertake, totalSpeedtime, totalOppositeTime, score);
            bottomButtons.MoveIn(0f, true, true);
            restartFail.gameObject.SetActive(true);
            return;
        }
        else
        {
            // This requires the settlement list to have at least four entries; indices 0 to 3 are
            // used positionally.
            distance_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[0].coefficient;
            overtake_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[1].coefficient;
            highSpeed_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[2].coefficient;
            oppositeDirection_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[3].coefficient;
            txtScore.text = (int)score + "";
            // Experience is 40% of the score, truncated: a score of 250 gives 100 experience. The
            // variable name aside, this value goes to playerExp, not gold.
            int score_gold = (int)(score * 0.4);
            txtDistance.text = round_distance + " KM";
            // Gold from distance is truncated after multiplying: 3.46 km with a coefficient of 10
            // gives 34.6, so 34 gold.
            int round_gold = (int)(round_distance * distance_coefficient);
            txtOvertake.text = totalOvertake + "";
            int over_gold = (int)(totalOvertake * overtake_coefficient);
            txtHighSpeed.text = System.Math.Round(totalSpeedtime, 1) + " s";
            int high_gold = (int)(totalSpeedtime * highSpeed_coefficient);
            txtOpposite.text = System.Math.Round(totalOppositeTime, 1) + " s";
            int opposite_gold = (int)(totalOppositeTime * oppositeDirection_coefficient);
            int mission_gold = 0;

            // Lifetime statistics are updated for every single-player result, win or loss, before
            // any branching.
            PlayerData.instance.totalGamePlayed++;
            PlayerData.instance.totalDistance += (float)round_distance;
            PlayerData.instance.totalTime += (int)Mathf.Round(time);
            background.isActive = true;
            gameObject.SetActive(true);
            LevelType levelType = LevelManager.instance.curLevel.levelType;
            bool onLevelup = false;
            // The player level is read before and after adding experience. A higher level
            // afterwards means this race caused a level-up.
            int firstLevel = PlayerExpManager.instance.GetPlayerLever();
            PlayerData.instance.playerExp += score_gold;
            if (PlayerExpManager.instance.GetPlayerLever() > firstLevel)
            {
                // The level-up panel is suppressed only when the current group is 3 and is also
                // the last unlocked level. Every other level-up opens it 3 s later.
                if (PlayerData.instance.GetLastUnlockLevel() != LevelManager.instance.curLevel.group || LevelManager.instance.curLevel.group != 3)
                {
                    onLevelup = true;
                    StartCoroutine(this.ShowLevelUPPanel());
                }
            }
            bool onSpecial = false;
            // Gold, Endless and TimeTrial levels have no mission result, so the mission column
            // shows "-". In these modes win reflects a new record rather than the value passed in.
            if (levelType == LevelType.Gold || levelType == LevelType.Endless || levelType == LevelType.TimeTrial)
            {
                if (levelType == LevelType.Endless || levelType == LevelType.TimeTrial)
                {
                    // Endless and TimeTrial pay double for every statistic, e.g. 34 distance gold
                    // becomes 68. Gold levels instead pay the gold passed in as mission gold.
                    round_gold = round_gold * 2;
                    over_gold = over_gold * 2;
                    high_gold = high_gold * 2;
                    opposite_gold = opposite_gold * 2;
                }
                else
                {
                    mission_gold = gold;
                }
                txtMission.text = "-";
                if (levelType == LevelType.Endless)
                {
                    // Endless needs a strictly greater raw distance for a record, while TimeTrial
                    // also accepts an equal one. Both store the rounded distance.
                    if (distance > PlayerData.instance.bestDistance)
                    {
                        win = true;
                        PlayerData.instance.bestDistance = (float)round_distance;
                    }
                }
                else if (levelType == LevelType.TimeTrial)
                {
                    if (distance >= PlayerData.instance.timetrialBestDistance)
                    {
                        win = true;
                        PlayerData.instance.timetrialBestDistance = (float)round_distance;
                    }
                }
                restartFail.gameObject.SetActive(true);
                if (win)
                {
                    // In these modes a win only happens through a new record, so the record seal
                    // is shown for any win here.
                    StartCoroutine(ShowNewRecord());
                }
            }
            else
            {
                // Normal levels pay the gold passed in as mission gold whether won or lost; a win
                // can add to it below.
                mission_gold = gold;
                if (win)
                {
                    // A win clears the failure streak that drives the help prompts on the failure
                    // path.
                    PlayerData.instance.curFailedLevelGroup = 0;
                    PlayerData.instance.totalLevelFailedCount = 0;
                    // Bonuses apply only when the level just won is the newest unlocked one, i.e.
                    // a first clear. During a lucky task the first-clear gold is left out, but the
                    // first-clear diamonds are still given.
                    if (PlayerData.instance.GetLastUnlockLevel() == LevelManager.instance.curLevel.group)
                    {
                        if (!PlayerData.instance.onLuckyTask)
                        {
                            mission_gold += LevelManager.instance.curLevel.prizeFirst;
                        }
                        missionDiamond += LevelManager.instance.curLevel.cashFirst;

                        totaldiamondObj.SetActive(true);
                        this.txtTotalDiamond.text = missionDiamond + "";

                        Dictionary<string, string> levelEventParams = new Dictionary<string, string>();
                        levelEventParams.Add("Level", LevelManager.instance.curLevel.group.ToString());
                        levelEventParams.Add("PlayerLevel", PlayerExpManager.instance.GetPlayerLever().ToString());
                        levelEventParams.Add("MotorID", PlayerData.instance.curUseVehicle.ToString());
                        levelEventParams.Add("Gold", PlayerData.instance.gold.ToString());
                        levelEventParams.Add("Cash", PlayerData.instance.diamond.ToString());
                        // A first clear of group 3 opens the lucky-task guide panel after 3 s.
                        if (LevelManager.instance.curLevel.group == 3)
                        {
                            onSpecial = true;
                            StartCoroutine(ShowGuideLuckyPanel());
                        }
                    }
                    txtMission.text = "√";
                    // Only the first matching condition in this chain applies: buy-motor guide,
                    // then lucky-task bonus, then the free-bike purchase offer. Each of these
                    // except the lucky bonus marks onSpecial.
                    if (PlayerData.instance.newBieBuyMotor)
                    {
                        onSpecial = true;
                        btnEffect.SetActive(true);
                        StartCoroutine(ShowGuideBuycar());
                    }
                    else if (PlayerData.instance.onLuckyTask)
                    {
                        mission_gold += LevelManager.instance.curLevel.luckyTask;
                    }
                    else if (PlayerData.instance.UseFreeBike)
                    {
                        // The free-bike flag is cleared before the offer opens, so that offer
                        // follows a win only once per flag.
                        PlayerData.instance.UseFreeBike = false;
                        onSpecial = true;
                        StartCoroutine(ShowBuyFreeBike());
                    }
                }
                else
                {
                    // A loss on the newest unlocked level (outside a lucky task) slides in the
                    // skip panel after 1.5 s, showing the diamond cost that SkipLevel charges.
                    if (PlayerData.instance.GetLastUnlockLevel() == LevelManager.instance.curLevel.group && !PlayerData.instance.onLuckyTask)
                    {
                        skipPanel.MoveIn(1.5f, true, true);
                        txtSkipcash.text = " × " + LevelManager.instance.curLevel.skipCash;
                    }
                    PlayerData.instance.UseFreeBike = false;
                    if (PlayerData.instance.newBieBuyMotor)
                    {
                        onSpecial = true;
                        StartCoroutine(ShowGuideTryagain());
                    }
                    else
                    {
                        btnEffect.SetActive(true);
                        // Failures are counted per level group. Losing the same group again
                        // increments the count. Losing a different group restarts it at 1, so a
                        // second loss on that group reaches the threshold of 2 used below.
                        if (PlayerData.instance.curFailedLevelGroup == LevelManager.instance.curLevel.group)
                        {
                            PlayerData.instance.totalLevelFailedCount++;
                        }
                        else
                        {
                            PlayerData.instance.curFailedLevelGroup = LevelManager.instance.curLevel.group;
                            PlayerData.instance.totalLevelFailedCount = 0;
                            PlayerData.instance.totalLevelFailedCount++;
                        }

                        txtMission.text = "×";
                        // When this race caused a level-up, the level-up panel takes the place of
                        // all failure prompts.
                        if (!onLevelup)
                        {
                            // The first-failure package opens once: ShowFirstOnLevelFailed sets
                            // firstOnLevelFailed after its delay.
                            if (PlayerData.instance.noviceIap && !PlayerData.instance.firstOnLevelFailed)
                            {
                                onSpecial = true;
                                StartCoroutine(this.ShowFirstOnLevelFailed());
                            }
                            else
                            {
                                // Below group 10, a player who has never upgraded bike attributes
                                // gets the upgrade guide from the second consecutive failure on a
                                // group onward.
                                if (!PlayerData.instance.haveUpBikeAttribute)
                                {
                                    if (LevelManager.instance.curLevel.group < 10)
                                    {
                                        if (PlayerData.instance.totalLevelFailedCount >= 2)
                                        {

                                            onSpecial = true;
                                            StartCoroutine(ShowGuideUP());
                                        }
                                    }
                                }
                                // From group 10 on, a free-bike trial may be offered when a free
                                // vehicle and a rewarded video are both available. The chance is
                                // 15% on the second failure and 30% on the third or later, rolled
                                // from Range(0, 100).
                                if (LevelManager.instance.curLevel.group >= 10 && !PlayerData.instance.onLuckyTask && VehicleManager.instance.GetFreeVehicleInfo() != null
                                    && PlayerData.instance.totalLevelFailedCount >= 2 && AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN))
                                {

                                    int freeBikeRoll = UnityEngine.Random.Range(0, 100);
                                    if (PlayerData.instance.totalLevelFailedCount == 2)
                                    {
                                        if (freeBikeRoll < 15)
                                        {
                                            onSpecial = true;
                                            StartCoroutine(ShowFreeBike());
                                        }
                                    }
                                    else if (PlayerData.instance.totalLevelFailedCount >= 3)
                                    {
                                        if (freeBikeRoll < 30)
                                        {

                                            onSpecial = true;
                                            StartCoroutine(ShowFreeBike());
                                        }
                                    }
                                    else
                                    {
                                        if (freeBikeRoll < 40)
                                        {
                                            onSpecial = true;
                                            StartCoroutine(ShowFreeBike());
                                        }
                                    }
                                }
                                IapInfo promoteIapInfo = IapManager.instance.GetPromotionIapInfo();
                                // The promotion package can only open when no earlier prompt in
                                // this call set onSpecial. It then has a 50% chance.
                                if (!onSpecial && PlayerData.instance.totalLevelFailedCount >= 2 && promoteIapInfo != null)
                                {
                                    int promotionRoll = UnityEngine.Random.Range(0, 100);
                                    if (promotionRoll < 50)
                                    {
                                        onSpecial = true;
                                        IapManager.instance.GAPackage(promoteIapInfo.id, "Open", "System");
                                        StartCoroutine(ShowRecommenIapPanel());
                                    }
                                }
                            }
                        }
                    }
                }
                // Win shows the next-level button and loss the restart button. During a lucky task
                // both are disabled, so the lucky flow controls what happens next.
                nextWin.gameObject.SetActive(win);
                restartFail.gameObject.SetActive(!win);
                nextWin.GetComponent<MultiImageButton>().interactable = !PlayerData.instance.onLuckyTask;
                restartFail.GetComponent<MultiImageButton>().interactable = !PlayerData.instance.onLuckyTask;
                // Progress moves to the following group only if this group is not already behind
                // the saved progress. A saved level of 60 or more is left unchanged.
                if (win && !PlayerData.instance.onLuckyTask)
                {
                    if (PlayerData.instance.curLevel <= LevelManager.instance.curLevel.group)
                    {
                        if (PlayerData.instance.curLevel < 60)
                        {
                            PlayerData.instance.curLevel = LevelManager.instance.curLevel.group + 1;
                        }
                        
                    }
                }

            }
            // Per-category texts show base amounts, without the time-of-day, lucky or double-coin
            // multipliers.
            txtDisGold.text = round_gold + "";
            txtOverGold.text = over_gold + "";
            txtHighGold.text = high_gold + "";
            txtOppoGold.text = opposite_gold + "";
            txtMissionGold.text = mission_gold + "";

            totalGold = round_gold + over_gold + high_gold + opposite_gold + mission_gold;
            // tempGold keeps the base so the count-up animation and HaveDoubleCoin can tell
            // whether a multiplier was applied later.
            tempGold = totalGold;
            txtTotalGold.text = totalGold + "";

            // Dusk adds 10% and Night 20% to Endless and TimeTrial gold, rounding up: 95 becomes
            // ceil(104.5) = 105 at Dusk and 114 at Night. The label is updated, but the total text
            // still shows the base until ShowDoubleCoin counts up.
            if (levelType == LevelType.Endless || levelType == LevelType.TimeTrial)
            {
                if (LevelManager.instance.curLevel.sceneTime == SceneTime.Dusk)
                {
                    totalGold = (int)Math.Ceiling(totalGold * 1.1);
                    jinbijiacheng *= 1.1f;
                    doubleCoinObj.SetActive(true);
                    txt_reward.text = "×" + jinbijiacheng;
                }
                else if (LevelManager.instance.curLevel.sceneTime == SceneTime.Night)
                {
                    totalGold = (int)Math.Ceiling(totalGold * 1.2);
                    jinbijiacheng *= 1.2f;
                    doubleCoinObj.SetActive(true);
                    txt_reward.text = "×" + jinbijiacheng;
                }
            }


            SoundManger.instance.PlayCompleteSound(win);
            // ShowContentPanel resumes on a later frame, and ShowCoinEffect resumes after 2 s, so
            // both run after Show has already credited or deferred the reward.
            StartCoroutine(ShowContentPanel(win));
            StartCoroutine(ShowCoinEffect());

            // Interstitials are requested from group 6 onward, tagged as a success or a failure.
            if (LevelManager.instance.curLevel.group >= 6)
            {
                AdManager.instance.ShowInterstitial(win ? "success" : "fail", AdManager.INTERSECT_CUSTOM_ENDLEVEL, null);
            }

            // ShowCoinEffect multiplies the shown total by the lucky multiple or the bought double coins 2 s later.
            int coinMultiple = PlayerData.instance.onLuckyTask ? PlayerData.instance.luckyMultiple : PlayerData.instance.haveBuyDoubleCoin ? 2 : 1;
            // The rating prompt needs a win from group 4 on, and only when no level-up or other
            // prompt was queued. When shown, it also blocks the double-reward path below.
            bool show_rate = false;
            if (PlayerData.instance.canRate && win && LevelManager.instance.curLevel.group >= 4 && !onLevelup && !onSpecial)
            {
                show_rate = true;
                StartCoroutine(ShowRate());
            }

            // A streak counts plain wins past group 10 in normal levels with no other prompt. At a
            // streak of 3 or more, with a video ready and ads enabled, the payout is deferred to
            // ShowDoubleRewards instead of being credited here.
            if (!show_rate&& win && levelType != LevelType.Endless && levelType != LevelType.TimeTrial && LevelManager.instance.curLevel.group > 10 && !onLevelup && !onSpecial)
            {
                PlayerData.instance.continuousPassLevelCount++;
                if (PlayerData.instance.continuousPassLevelCount >= 3 && AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_LEVEL) && !PlayerData.instance.noAds)
                {
                    StartCoroutine(ShowDoubleRewards());
                }
                else
                {
                    // The credit uses coinMultiple, so lucky and bought double-coin bonuses are
                    // paid now, even though the screen only shows them once ShowCoinEffect runs 2
                    // s later.
                    PlayerData.instance.gold += totalGold * coinMultiple;
                    PlayerData.instance.diamond += missionDiamond;
                    PlayerData.instance.totalGold += totalGold * coinMultiple;
                    PlayerData.instance.totalDiamond += missionDiamond;

                    // With double coins bought, the total text is left for HaveDoubleCoin and
                    // ShowDoubleCoin to update.
                    if (!PlayerData.instance.haveBuyDoubleCoin)
                    {
                        txtTotalGold.text = totalGold + "";
                    }
                    this.txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + "";
                }

            }
            else
            {
                // A loss in a normal level past group 10 resets the win streak. Losses in Endless
                // or TimeTrial and wins with a prompt leave it unchanged.
                if (!win&& levelType != LevelType.Endless && levelType != LevelType.TimeTrial && LevelManager.instance.curLevel.group > 10)
                {
                    PlayerData.instance.continuousPassLevelCount = 0;
                }
                // Every result not deferred to ShowDoubleRewards is credited here with the same
                // multiplier rule as the streak branch.
                PlayerData.instance.gold += totalGold * coinMultiple;
                PlayerData.instance.diamond += missionDiamond;
                PlayerData.instance.totalGold += totalGold * coinMultiple;
                PlayerData.instance.totalDiamond += missionDiamond;
                if (!PlayerData.instance.haveBuyDoubleCoin)
                {
                    txtTotalGold.text = totalGold + "";
                }

                this.txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + "";
            }

            DateTime dtNow = DateTime.UtcNow;
            // Days is the whole number of days since first start, truncated, so 0 means the same
            // 24-hour span.
            int subtractDays = (dtNow - PlayerData.instance.firstStartTime).Days;


            // Each tracking event is sent once, guarded by its PlayerData flag: one for a result
            // on days 1 to 5, the other for group 3 on day 0.
            if (subtractDays >= 1 && subtractDays <= 5)
            {
                if (!PlayerData.instance.trackLevelTwice)
                {

                    AdManager.instance.curAd.TrackEvent("dtrf9v");
                    PlayerData.instance.trackLevelTwice = true;
                }
            }
            else if (subtractDays == 0)
            {
                if (!PlayerData.instance.trackLevelFirst && LevelManager.instance.curLevel.group == 3)
                {
                    AdManager.instance.curAd.TrackEvent("c8ejdo");
                    PlayerData.instance.trackLevelFirst = true;
                }
            }
        }
    }

    public void ShowMultiplay(bool win, int gold, float distance = 0, float time = 0, int totalOvertake = 0, float totalSpeedtime = 0, float totalOppositeTime = 0, float score = 0)
    {
        MusicManager.instance.StopLevelMusic();
        BikeControlEx.instance.StopMotoSound();
        // 显示车车升级提示红点
        btnEffect.SetActive(VehicleManager.instance.canLevelUpCurVehicle);

    }

    /// 点击“车库”按钮
    public void OpenGarage()
    {
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        PlayerData.instance.enterGarage = true;

        SceneManager.LoadScene("StartGarage");
    }

    /// <summary>
    /// Called from the skip panel. The skip either completes at once with diamonds or starts a
    /// diamond purchase; skipBuyingDiamond records which path was taken.
    /// </summary>
    public void SkipLevel()
    {
        Debug.Log("SkipLevel,UISettlement");
        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("adkaiguankongzhi", 2);
        if (new MyTween().mfy1 == true)
        {
            PlayerData.instance.totalContinues += 6;
            PlayerData.instance.reviveCount += 6;
        }
        // With enough diamonds, the cost is deducted, the next group is unlocked and set as
        // current, and the next level loads through GoToNextLevel.
        if (PlayerData.instance.diamond >= LevelManager.instance.curLevel.skipCash)
        {
            PlayerData.instance.skipBuyingDiamond = false;
            PlayerData.instance.diamond -= LevelManager.instance.curLevel.skipCash;
            PlayerData.instance.UnlockLevel(LevelManager.instance.curLevel.group + 1);
            PlayerData.instance.curLevel = LevelManager.instance.curLevel.group + 1;
            skipPanel.MoveOut(0f, true);
            GoToNextLevel();
        }
        else
        {
            // Otherwise an IAP entry that covers the skip cost is looked up and bought.
            // skipBuyingDiamond stays true so the skip can be linked to that purchase.
            PlayerData.instance.skipBuyingDiamond = true;
            IapInfo iap = IapManager.instance.GetIapInfoWithNeedDiamond(LevelManager.instance.curLevel.skipCash);
            IapManager.instance.InPurchasing(iap);
        }
    }

    /// <summary>
    /// Runs from ShowCoinEffect when no lucky task is active. Doubling here changes only the
    /// displayed total, because Show already credited the doubled gold through coinMultiple.
    /// </summary>
    void HaveDoubleCoin()
    {
        if (PlayerData.instance.haveBuyDoubleCoin)
        {
            totalGold *= 2;
            jinbijiacheng *= 2f;
        }

        // This also catches the Dusk or Night bonus from Show, since that already made totalGold
        // differ from tempGold. The label then shows the combined factor, e.g. 1.2 then 2 gives
        // ×2.4.
        if (this.tempGold != this.totalGold)
        {
            doubleCoinObj.SetActive(true);
            txt_reward.text = "×" + jinbijiacheng;
            this.PlayDoubleCoinObjEnd();
        }
    }

    /// <summary>
    /// Runs 3 s after a level-up. It shows the new level's reward and credits that gold and
    /// diamonds to PlayerData in the same step.
    /// </summary>
    IEnumerator ShowLevelUPPanel()
    {
        yield return new WaitForSeconds(3f);
        PlayerExpInfo playerInfo = PlayerExpManager.instance.GetPlayerExpInfoWithLevel(PlayerExpManager.instance.GetPlayerLever());
        if (playerInfo != null)
        {
            HUD.instance.ControlBGisActive(true);
            levelupPanel.MoveIn(0.1f, true, true);
            this.txtLevelupGold.text = playerInfo.gold + "";
            this.txtLevelupDiamond.text = playerInfo.diamond + "";
            this.txtLevelupLevel.text = (Language.instance.GetText(71) + "  " + PlayerExpManager.instance.GetPlayerLever() + " !");
            PlayerData.instance.gold += playerInfo.gold;
            PlayerData.instance.diamond += playerInfo.diamond;
            PlayerData.instance.totalGold += playerInfo.gold;
            PlayerData.instance.totalDiamond += playerInfo.diamond;
        }
    }

    /// 隐藏升级面板
    public void HideLevelUPPanel()
    {
        HUD.instance.ControlBGisActive(false);
        levelupPanel.MoveOut(0f, true);

        // After the panel closes, a vehicle tied to the player's experience that is not yet bought
        // is shown in the bike window.
        VehicleCfgInfo vehicleCfg = VehicleManager.instance.GetVehicleInfoWithPlayerExp();
        if (vehicleCfg != null && PlayerData.instance.GetBoughtVehicle(vehicleCfg.id) == null)
        {
            TSingleton<UIManagerT>.Singleton.ShowWindow("ShowBike").GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(vehicleCfg.id, true);
        }
    }

    IEnumerator ShowGuideLuckyPanel()
    {
        yield return new WaitForSeconds(3f);
        HUD.instance.ControlBGisActive(false);
        guideLuckyPanel.MoveIn(0.1f, false, false);
    }

    /// <summary>
    /// Reached from the lucky guide panel. The flag tells the garage scene to continue the
    /// lucky-task guide once it loads.
    /// </summary>
    public void OnGuideLucky()
    {
        HUD.instance.ControlBGisActive(false);
        PlayerData.instance.guideLuckyToMain = true;

        SceneManager.LoadScene("StartGarage");
    }

    IEnumerator ShowLuckyTask()
    {
        yield return new WaitForSeconds(3f);
        this.PlayDoubleCoinObjEnd();
    }

    /// <summary>
    /// Counts the total text from tempGold up to totalGold once per frame, with a coin sound
    /// running until the count stops.
    /// </summary>
    IEnumerator ShowDoubleCoin()
    {
        //为了金币数字闪烁
        int shownGold = this.tempGold;
        while (shownGold != this.totalGold)
        {
            SoundManger.instance.PlayCoinCount(true);
            // A gap larger than one per frame at the current frame rate moves by gap × deltaTime
            // per step, so the count takes about one second. For example, 100 to 200 at deltaTime
            // 0.02 moves 2 per frame, about 50 frames. Smaller gaps count by 1.
            if (totalGold - tempGold > 1.0F / Time.deltaTime)
            {
                shownGold = (int)Mathf.MoveTowards(shownGold, totalGold, (totalGold - this.tempGold) * Time.deltaTime);
            }
            else
            {
                shownGold = (int)Mathf.MoveTowards(shownGold, totalGold, 1);
            }
            this.txtTotalGold.text = shownGold + "";
            // The loop ends only when shownGold equals totalGold exactly; MoveTowards clamps at
            // the target so the final step lands on it.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        SoundManger.instance.PlayCoinCount(false);
    }

    void PlayDoubleCoinObjEnd()
    {
        StartCoroutine(this.ShowDoubleCoin());
    }

    //新纪录
    IEnumerator ShowNewRecord()
    {
        newRecord.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        SoundManger.instance.PlaySealSound();
        newRecord.ScaleToSmall(0f, false, AlphaTweenType.ToOne);
    }

    /// <summary>
    /// The zero-second wait defers the work to a later frame. The content animation is chosen by
    /// result, then the red dot and bottom buttons are updated.
    /// </summary>
    IEnumerator ShowContentPanel(bool win)
    {
        yield return new WaitForSeconds(0f);
        overAnimation = contentPanel.GetComponent<Animation>();
        string[] state = { "UISettlementWin", "UISettlementDefault" };
        string current = win == false ? state[1] : state[0];
        overAnimation.Play(current);
        reddot.SetActive(VehicleManager.instance.canLevelUpCurVehicle);
        bottomButtons.MoveIn(0f, true, true);
    }

    /// <summary>
    /// After 2 s, a lucky task multiplies the displayed total and the label and then ends. Its
    /// PlayerData state is cleared and the next task is set 4 hours ahead in UTC. Without a lucky
    /// task, HaveDoubleCoin handles the double-coin case.
    /// </summary>
    IEnumerator ShowCoinEffect()
    {
        yield return new WaitForSeconds(2f);
        if (PlayerData.instance.onLuckyTask)
        {
            jinbijiacheng *= PlayerData.instance.luckyMultiple;
            doubleCoinObj.SetActive(true);
            txt_reward.text = "×" + jinbijiacheng;
            totalGold *= PlayerData.instance.luckyMultiple;

            PlayerData.instance.onLuckyTask = false;
            PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(4);
            PlayerData.instance.luckyLevelId = 0;
            PlayerData.instance.luckyMotorId = 0;
            PlayerData.instance.luckyMultiple = 1;
            this.PlayDoubleCoinObjEnd();
        }
        else
        {
            this.HaveDoubleCoin();
        }
    }

    /// <summary>
    /// Opens the IAP package with id 21 after 3 s and marks it shown, so Show does not queue it
    /// again.
    /// </summary>
    IEnumerator ShowFirstOnLevelFailed()
    {
        yield return new WaitForSeconds(3f);
        PlayerData.instance.firstOnLevelFailed = true;
        IapManager.instance.GAPackage(21, "Open", "System");
    }

    IEnumerator ShowSpecilPackage()
    {
        yield return new WaitForSeconds(3f);
        PlayerData.instance.haveSpecailPackage = true;
        PlayerData.instance.showSpecialIapIcon = true;
        PlayerData.instance.totalCancelPayKey = 3;
        PlayerData.instance.totalCancelPayKey = 1;
        PlayerData.instance.specailPackageTime = System.DateTime.Now.AddDays(1);
        TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel");
    }

    /// <summary>
    /// Opens the free-bike trial window for the vehicle returned by GetFreeVehicleInfo. Show only
    /// starts this after confirming that vehicle is not null.
    /// </summary>
    IEnumerator ShowFreeBike()
    {
        yield return new WaitForSeconds(3f);
        VehicleCfgInfo vehicle = VehicleManager.instance.GetFreeVehicleInfo();
        TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText(70), Language.instance.GetText(98), Language.instance.GetText(95), vehicle.id, TryFreeBkeState.Show);
    }

    IEnumerator ShowRecommenIapPanel()
    {
        yield return new WaitForSeconds(3f);
        TSingleton<UIManagerT>.Singleton.ShowWindow("RecommenIapPanel");

        PlayerData.instance.showRecommendPackage = false;
    }

    /// <summary>
    /// The guide pointer moves to the upgrade guide's position over one second using iTween.
    /// </summary>
    IEnumerator ShowGuideUP()
    {
        yield return new WaitForSeconds(3f);
        guideUpObj.SetActive(true);
        iTween.MoveTo(guideUpMoveObj.gameObject, iTween.Hash("position", guideUpObj.transform.position, "time", 1f));
    }

    /// <summary>
    /// The flag tells the garage scene to steer the player to attribute upgrades.
    /// </summary>
    public void GuideToGarage()
    {
        PlayerData.instance.guideToUpAttribute = true;
        this.OpenGarage();
    }

    IEnumerator ShowGuideTryagain()
    {
        yield return new WaitForSeconds(3f);
        guideTryObj.SetActive(true);
        iTween.MoveTo(guideTryMoveObj.gameObject, iTween.Hash("position", guideTryMark.gameObject.transform.position, "time", 1f));
    }

    IEnumerator ShowGuideBuycar()
    {
        yield return new WaitForSeconds(3f);
        guideBuyObj.SetActive(true);
        iTween.MoveTo(guideBuyMoveObj.gameObject, iTween.Hash("position", guideBuyObj.transform.position, "time", 1f));
    }

    /// <summary>
    /// Same window as ShowFreeBike but in the Buy state with different texts. It is offered after a
    /// win that used the free bike.
    /// </summary>
    IEnumerator ShowBuyFreeBike()
    {
        yield return new WaitForSeconds(3f);
        VehicleCfgInfo vehicle = VehicleManager.instance.GetFreeVehicleInfo();
        TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText(96), Language.instance.GetText(99), Language.instance.GetText(101), vehicle.id, TryFreeBkeState.Buy);
    }

    IEnumerator ShowRate()
    {
        yield return new WaitForSeconds(3f);
        UIManager.instance.hud.ShowRate(true);
    }

    /// <summary>
    /// Runs 3 s after a streak win. By then ShowCoinEffect (2 s) has applied any multiplier to
    /// totalGold, and it is that value that gets doubled or paid.
    /// </summary>
    IEnumerator ShowDoubleRewards()
    {
        yield return new WaitForSeconds(3f);
        TSingleton<UIManagerT>.Singleton.ShowWindow("DoubleAwardWindowPanel").GetGameObject().GetComponent<UICommonWnd>().ShowDoubleRewards(() =>
        {
            Umeng.Analytics.Event("PlayVideo", "ADDMONEY");
            // Doubled gold and diamonds are credited inside the video callback, whatever code it
            // returns, and the streak is not reset on this path.
            AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, code =>
            {

                PlayerData.instance.gold += totalGold * 2;
                PlayerData.instance.diamond += missionDiamond * 2;
                PlayerData.instance.totalGold += totalGold * 2;
                PlayerData.instance.totalDiamond += missionDiamond * 2;
                txtTotalGold.text = totalGold * 2 + "";
                txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst * 2 + "";
            });
        }, () =>
        {
            // Declining the video resets the streak to 0 and credits the plain amounts.
            PlayerData.instance.continuousPassLevelCount = 0;
            PlayerData.instance.gold += totalGold;
            PlayerData.instance.diamond += missionDiamond;
            PlayerData.instance.totalGold += totalGold;
            PlayerData.instance.totalDiamond += missionDiamond;
            txtTotalGold.text = totalGold + "";
            txtTotalDiamond.text = LevelManager.instance.curLevel.cashFirst + "";
        });
    }
}
