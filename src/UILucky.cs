/*
 * Drives a lucky-wheel window. On start it loads the wheel config, picks or reuses a lucky motor
 * and level kept on PlayerData, and shows that level's task text. While the stored multiple is 1,
 * OnPlay spins the wheel with iTween, stores the drawn multiple, then flies a gold effect to the
 * reward text and pulses it. Once the multiple is anything else, OnPlay closes the panel and loads
 * the chosen level with the lucky-task flag set. Watching a video resets the multiple to 1 and
 * calls OnPlay, giving another spin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ClientCore;

public class UILucky : WWindow {
 
    /// <summary>
    /// 360 / 72 gives five blocks, and the half-block offset aims the pointer at a block's middle.
    /// </summary>
    const int ANGLE_PER_BLOCK = 72;
    const int HALF_ANGLE_PER_BLOCK = 36;

    Vector3 startPoint;
    Vector3 endPoint;

    public GameObject turnPanel;
    public GameObject vedioObj;

    public GameObject effectTempOjb;

    public Text txtReward;
    public Text txtBtn;
    public Text txtTask;

    GameObject goldFlyeffect;
    // Use this for initialization
    void Start()
    {
        LuckyConfig.Load();
        RandomMotorAndLevel();
        RefreshText();
    }

    void RandomMotorAndLevel() {
        // The first lucky task always gets fixed ids; clearing the flag sends later calls down the
        // random branch.
        if (PlayerData.instance.firstLuckyTask)
        {
            PlayerData.instance.luckyMotorId = 8;
            PlayerData.instance.luckyLevelId = 5;
            PlayerData.instance.firstLuckyTask = false;
        }
        else {
            if (PlayerData.instance.luckyMotorId == 0){
                PlayerData.instance.luckyMotorId = UnityEngine.Random.Range(4,10);
            }

            // The ids persist on PlayerData, so nonzero values are reused each time the window
            // opens.
            if (PlayerData.instance.luckyLevelId == 0) {
                // Integer Random.Range excludes its upper bound, so motor 4 gives 3*5 + (1..10) =
                // 16..25.
                PlayerData.instance.luckyLevelId = (PlayerData.instance.luckyMotorId - 1)*5 + UnityEngine.Random.Range(1,11);
            }
        }

        LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.luckyLevelId);
        // Level types not listed here leave txtTask unchanged.
        switch (levelInfo.levelType)
        {
            case LevelType.LimitTime:
                // The distance is divided by 1000 and rounded to two places, so 2500 shows as 2.5.
                txtTask.text = string.Format(Language.instance.GetText(42), levelInfo.passTime, System.Math.Round(levelInfo.distance / 1000f , 2));
                break;
            case LevelType.LimitSpeed:
                txtTask.text = string.Format(Language.instance.GetText(44), levelInfo.param1, levelInfo.param2);
                break;
            case LevelType.Overtake:
                txtTask.text = string.Format(Language.instance.GetText(46), levelInfo.passTime, levelInfo.param1);
                break;
            case LevelType.ComboOvertake:
                txtTask.text = string.Format(Language.instance.GetText(116), levelInfo.passTime, levelInfo.param1);
                break;
            case LevelType.Sub:
            case LevelType.Gold:
            case LevelType.TimeTrial:
                txtTask.text = Language.instance.GetText(41);
                break;
        }
    }

    public void RefreshText()
    {
        txtReward.text = " × " + PlayerData.instance.luckyMultiple;

        if (PlayerData.instance.luckyMultiple == 1)
        {
            vedioObj.SetActive(false);
            txtBtn.text = Language.instance.GetText(126);
        }
        else {
            // The video button appears only when an ad video is available.
            vedioObj.SetActive(AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN));
            txtBtn.text = Language.instance.GetText(125);
        }
    }

    void StartTurn() {
        LuckyInfo luckyInfo = LuckyConfig.RandomLuckyInfo();
        // With no config result there is no spin, and the multiple stays unchanged.
        if (luckyInfo == null) {
            return;
        }
        int block = luckyInfo.id;
        // The multiple is stored before the spin ends, so PlayerData already holds the result
        // while the wheel turns.
        PlayerData.instance.luckyMultiple = luckyInfo.multiple;
        // 随机旋转 9 到 11圈
        int turns = UnityEngine.Random.Range(9, 12);
        // With block 3 and 10 turns: 144 - 3600 + 36 = -3420, which is 180 modulo 360. The full
        // negative turns make the wheel spin before it settles.
        int angleFinal = (block - 1) * ANGLE_PER_BLOCK + turns * -360 + HALF_ANGLE_PER_BLOCK;

        // 试用itween旋转
        Hashtable hash = iTween.Hash("time", 3f, 
            "easetype", iTween.EaseType.easeInOutCubic, "rotation", new Vector3(0, 0, angleFinal));
        // iTween calls OnTweenEnd by name on this gameObject, passing luckyInfo, so the method
        // name must match.
        hash.Add("oncomplete", "OnTweenEnd");
        hash.Add("oncompleteparams", luckyInfo);
        hash.Add("oncompletetarget", gameObject);

        iTween.RotateTo(turnPanel, hash);
    }

    void OnTweenEnd(LuckyInfo luckyInfo)
    {
        PlayEffect();
    }

    void PlayEffect() {
        startPoint = effectTempOjb.transform.position;
        endPoint = txtReward.transform.position;

        goldFlyeffect = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("EffectCanvas", PREFAB_TYPE.EFFECT);
        goldFlyeffect.transform.position = startPoint;
        // Parenting the effect under the UILucky window keeps it inside that window's canvas.
        goldFlyeffect.transform.SetParent(TSingleton<UIManagerT>.Singleton.GetWindow("UILucky").GetGameObject().transform);
        Vector3[] paths = new Vector3[3];
        paths[0] = startPoint;
        // A random midpoint inside the rectangle between start and end bends the flight path
        // differently each time.
        paths[1] = new Vector3(UnityEngine.Random.Range(startPoint.x, endPoint.x), UnityEngine.Random.Range(startPoint.y, endPoint.y), startPoint.z);
        paths[2] = endPoint;

        iTween.MoveTo(goldFlyeffect, iTween.Hash("path", paths,
          "time", 1.5f, "easeType", iTween.EaseType.linear, "oncomplete", "AnimationEnd", "oncompletetarget", this.gameObject));
    }

    // 金币飞行动画结束
    void AnimationEnd() {
        Destroy(goldFlyeffect);
        // The new multiple appears only after the effect arrives, followed by a 1.3× pulse over
        // 0.3 s.
        RefreshText();
        iTween.ScaleTo(txtReward.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 0.3f,
            "oncomplete", "ScaleEnd", "oncompletetarget", gameObject));
    }

    void ScaleEnd() {
        // Snaps the text back to normal size after the pulse.
        txtReward.transform.localScale = new Vector3(1, 1, 1);
    }

    public void OnPlay()
    {
        if (PlayerData.instance.luckyMultiple == 1)
        {
            // 播放一次
            SoundManger.instance.PlayClickSound();
            StartTurn();
        }
        else {
            OnCloseLucky();
            // The flag is set before loading so the started level runs as the lucky task.
            PlayerData.instance.onLuckyTask = true;
            LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(PlayerData.instance.luckyLevelId));
        }
    }

    #region button方法
    public void OnClickVedio()
    {
        // 播放视频
        Umeng.Analytics.Event("PlayVideo", "LUCKY");

        AdManager.instance.PlayVideo(AdManager.LUCKY_TYPE, delegate (int code) {

            // Resetting the multiple to 1 makes the next OnPlay spin the wheel again instead of
            // starting the level.
            PlayerData.instance.luckyMultiple = 1;
            OnPlay();
        });
    }

    public void OnCloseLucky()
    {
        OnDestroy();
        // 点击播放音效
        SoundManger.instance.PlayClickSound();
        MainPanel.instance.CloseLuckyPanel();
    }
    #endregion
}
