/*
 * Daily reward window. Start pairs the child UIDailyItem rows with DailyPrizeManager's prize list
 * by index, and OnClose tells MainPanel before calling OnDestroy.
 */
using ClientCore;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class UIDailyPanel : WWindow {


    public GameObject itemsPanel;

    //领取钻石与金币的位置中间点
    public Transform goldFlyEndPos;
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        MainPanel.instance.CloseDailyPanel();
        OnDestroy();
    }
	// Use this for initialization
	void Start () {
	    UIDailyItem[] items = itemsPanel.GetComponentsInChildren<UIDailyItem>();
        List<DailyPrizeItem> prizes= DailyPrizeManager.instance.dailyPrizeList;
        // Rows and prizes must match one to one; if the counts differ, no row is initialized.
        if (prizes.Count!=items.Length)
        {
            Debug.LogError("Cfg Error!");
            return;
        }
        for (int i=0;i<items.Length;i++)
        {
            items[i].Init(prizes[i]);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    //test code, for the editor only
        if (Application.isEditor && Input.GetKeyDown(KeyCode.A))
        {
            // In the editor, pressing A clears every PlayerPrefs key.
            PlayerPrefs.DeleteAll();
        }
	}
}
