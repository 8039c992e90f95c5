/*
 * One row of the daily prize list. Init fills the labels from a DailyPrizeItem and sets the button
 * to taken, available or locked from DailyPrizeManager's state code. OnTake stores the row id in
 * the static DailyItemId and opens the double-reward dialog. Its exit path awards the normal
 * amounts, and its confirm path calls a static Android Java method; JavaCallback later awards
 * double to the row with that id. Each award marks the prize taken, flies a gold effect to the
 * panel's goldFlyEndPos, and credits MainPanel when the flight ends.
 */
using ClientCore;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIDailyItem : MonoBehaviour
{
    public Text txtHeader;
    public Text txtGold;
    public Text txtDiamond;
    public GameObject takenFlag;
    public GameObject btnTake;

    private DailyPrizeItem _prizeItem;

    private int _addGold;
    private int _addDiamond;
    //金币飞行动画特效
    private GameObject goldFlyeffect;
    private Action action;

    /// <summary>
    /// Static so the id is still readable in JavaCallback, which can run on another instance, such
    /// as the persistent one Init creates.
    /// </summary>
    public static int DailyItemId;

    void Start()
    {
    }

    void Update()
    {
    }

    //提示玩家看视频，领取更多金币
    public void OnTake()
    {
        SoundManger.instance.PlayClickSound();
        if (_prizeItem == null)
        {
            Debug.LogError("Error");
            return;
        }
        DailyItemId = _prizeItem.id;
        Debug.Log("OnTake======" + DailyItemId);
        var window = TSingleton<UIManagerT>.Singleton.ShowWindow("DoubleAwardWindowPanel");
        var doubleAwardWnd = window.GetGameObject().GetComponent<UICommonWnd>();
        doubleAwardWnd.ShowDoubleRewards(() =>
        {
            //播放视频
            new AndroidJavaClass("com.privivia.ads.RewardActivity").CallStatic("DoubleReward", "DoubleReward");

        }, () =>
        {
            //普通领取
            OnDidTake(_prizeItem.gold, _prizeItem.diamond);
        });
    }

    /// <summary>
    /// Records the take with the manager first; the amounts are kept in fields because the credit
    /// happens later, in AnimationEnd.
    /// </summary>
    void OnDidTake(int gold, int diamond)
    {
        DailyPrizeManager.instance.TakeDailyPrize(_prizeItem.id);
        takenFlag.SetActive(true);
        btnTake.SetActive(false);

        _addGold = gold;
        _addDiamond = diamond;
        //金币飞行动画
        PlayGoldEffectAndAddGlold(btnTake.transform.position, TSingleton<UIManagerT>.Singleton.GetWindow("DailyPanel").GetGameObject().GetComponent<UIDailyPanel>().goldFlyEndPos.position);
    }

    void PlayGoldEffectAndAddGlold(Vector3 startPoint, Vector3 endPoint)
    {
        goldFlyeffect = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("EffectCanvas", PREFAB_TYPE.EFFECT);
        goldFlyeffect.transform.position = startPoint;
        goldFlyeffect.transform.SetParent(TSingleton<UIManagerT>.Singleton.GetWindow("DailyPanel").GetGameObject().transform);
        // A three-point path: start, then a random point in the box between start and end, then
        // end. With start (0,0) and end (100,200), the middle point has x in 0..100 and y in
        // 0..200, so each flight curves differently.
        Vector3[] path = new[] { startPoint, new Vector3(UnityEngine.Random.Range(startPoint.x, endPoint.x), UnityEngine.Random.Range(startPoint.y, endPoint.y), startPoint.z), endPoint };
        // After 1.5 seconds iTween calls AnimationEnd on this row's GameObject.
        iTween.MoveTo(goldFlyeffect, iTween.Hash("path", path, "time", 1.5f, "easeType", iTween.EaseType.linear, "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));
    }

    private void AnimationEnd()
    {
        Destroy(goldFlyeffect);
        MainPanel.instance.PlayGoldEffectEnd(_addGold, _addDiamond);
    }


    public void Init(DailyPrizeItem item)
    {
        _prizeItem = item;
        txtHeader.text = item.title;
        txtGold.text = item.gold.ToString();
        txtDiamond.text = item.diamond.ToString();

        int prizeState = DailyPrizeManager.instance.CanTakeDailyPrize(item.id);
        // Only when no object named UIDailyItem exists, creates one that carries this component
        // and is kept across scene loads, so several rows calling Init share a single object.
        if (GameObject.Find("UIDailyItem") == null)
        {
            GameObject callbackTarget = new GameObject();
            callbackTarget.name = "UIDailyItem";
            callbackTarget.AddComponent<UIDailyItem>();
            DontDestroyOnLoad(callbackTarget);
        }
        // Code 0 means taken, 1 means available, and 2 means locked, with the button shown but not
        // clickable; any other value leaves the row as it was.
        if (prizeState == 0)
        {
            //已领取
            btnTake.SetActive(false);
            takenFlag.SetActive(true);
            return;
        }
        else if (prizeState == 1)
        {
            //可领取
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<Button>().interactable = true;
            return;
        }
        else if (prizeState == 2)
        {
            //领取锁定状态，置灰领取按钮
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<Button>().interactable = false;
        }
    }

    public void JavaCallback()
    {
        Debug.Log("JavaCallback---------");
        foreach (UIDailyItem item in TSingleton<UIManagerT>.Singleton.GetWindow("DailyPanel").GetGameObject().GetComponentsInChildren<UIDailyItem>())
        {
            if (item._prizeItem.id == DailyItemId)
            {
                // Doubles both amounts only for the row whose id matches; the other rows are left
                // alone.
                item.OnDidTake(item._prizeItem.gold * 2, item._prizeItem.diamond * 2);
            }
        }
    }

    void rq()
    {
        OnDidTake(_prizeItem.gold, _prizeItem.diamond);
    }

    void rs()
    {
        AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, (code) =>
        {
            //视频播放完成
            OnDidTake(_prizeItem.gold * 2, _prizeItem.diamond * 2);
        });
    }
}
