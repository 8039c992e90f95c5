/*
 * Tracks daily login prizes loaded from "Cfg/Daily". Each claim is stored as the PlayerPrefs key
 * "DailyPrize" plus the id, so claims survive restarts. A prize is due when its id equals
 * PlayerData's continueStartDay plus one. TakeDailyPrize records the claim and fires onGetPrize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyPrizeItem
{
	public int id { get; set; }

    public string title { get; set; }

    public int gold { get; set; }

    public int diamond { get; set; }
}

public class DailyPrizeManager : MonoBehaviour
{
    public static DailyPrizeManager instance
    {
        get
        {
            return DailyPrizeManager._instance;
        }
    }

    public List<DailyPrizeItem> dailyPrizeList
    {
        get
        {
            return this._dailyPrizeList;
        }
        set
        {
            this._dailyPrizeList = value;
        }
    }

    private void Awake()
    {
        // Only the first instance registers and loads the list; later ones stay unregistered with
        // an empty list.
        if (DailyPrizeManager._instance == null)
        {
            DailyPrizeManager._instance = this;
            this._dailyPrizeList = Utils.LoadXML<DailyPrizeItem>("Cfg/Daily");
        }
    }

    /// <summary>
    /// Returns 0 if already taken, 1 if due now, and 2 otherwise. For example, with
    /// continueStartDay 2, id 3 returns 1 and an untaken id 4 returns 2.
    /// </summary>
    public int CanTakeDailyPrize(int id)
    {
        string key = DailyPrizeManager.DAILY_PRIZE_PREFIX + id;
        if (PlayerPrefs.HasKey(key))
        {
            return 0;
        }
        int continueStartDay = PlayerData.instance.continueStartDay;
        if (continueStartDay + 1 == id)
        {
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// With the default 5, only day 5's key is removed. Any other value clears days 1 to 5.
    /// </summary>
    public void DelectDailyKey(int day = 5)
    {
        if (day == 5)
        {
            string key = DailyPrizeManager.DAILY_PRIZE_PREFIX + day;
            PlayerPrefs.DeleteKey(key);
        }
        else
        {
            for (int i = 1; i <= 5; i++)
            {
                string key2 = DailyPrizeManager.DAILY_PRIZE_PREFIX + i;
                PlayerPrefs.DeleteKey(key2);
            }
        }
    }

    public void TakeDailyPrize(int id)
    {
        string key = DailyPrizeManager.DAILY_PRIZE_PREFIX + id;
        PlayerPrefs.SetInt(key, 1);
        if (this.onGetPrize != null)
        {
            this.onGetPrize();
        }
    }

    /// <summary>
    /// Returns the first non-zero status in list order. For example, with ids 1 to 5,
    /// continueStartDay 2 and only day 1 taken, id 2 returns 2 before id 3's 1 is reached.
    /// </summary>
    public int haveDailyPrize
    {
        get
        {
            for (int i = 0; i < this._dailyPrizeList.Count; i++)
            {
                int status = this.CanTakeDailyPrize(this._dailyPrizeList[i].id);
                if (status == 1)
                {
                    return 1;
                }
                if (status == 2)
                {
                    return 2;
                }
            }
            return 0;
        }
    }

    public System.Action onGetPrize;

    private static DailyPrizeManager _instance;

    public const string DAILY_PRIZE_PREFIX = "DailyPrize";

    private List<DailyPrizeItem> _dailyPrizeList = new List<DailyPrizeItem>();
}
