/*
 * Holds the holiday list loaded from the Cfg/HoliDay XML resource in the first instance's Awake.
 * It records claimed holiday gifts in PlayerPrefs and tells listeners to refresh.
 */
using System.Collections.Generic;
using UnityEngine;
public class HolidayGiftManager : MonoBehaviour {
    private static HolidayGiftManager _instance;
    public static HolidayGiftManager instance
    {
        get { return _instance; }
    }
    public System.Action onTakeHoliday;

    private List<HolidayItem> _holidayList = new List<HolidayItem>();
    public List<HolidayItem> holidayList
    {
        get { return _holidayList; }
        set { _holidayList = value; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            _holidayList = Utils.LoadXML<HolidayItem>("Cfg/HoliDay");
        }
    }

    //领取节日大礼
    public void TakeHoliDay(HolidayType type,int year)
    {
        // The claim key is the holiday type's name followed by the year's digits, so each type can
        // be claimed once per year. Claiming again only rewrites the same flag with 1.
        string key = type.ToString() + year;
        PlayerPrefs.SetInt(key, 1);
        //发送消息。刷新界面
        if(onTakeHoliday != null)
        {
            // Listeners run after the flag is written, so a refresh reads the claimed state.
            onTakeHoliday();
        }
    }
    // The id of the holiday running today (its dates taken in the current year) that is not
    // claimed yet this year, else 0.
    public int haveHoliDay
    {
        get
        {
            System.DateTime now = System.DateTime.Now;
            for (int i = 0; i < _holidayList.Count; i++)
            {
                System.DateTime begin = System.DateTime.Parse(_holidayList[i].beginDate);
                System.DateTime end = System.DateTime.Parse(_holidayList[i].endDate);
                if (now.Date >= new System.DateTime(now.Year, begin.Month, begin.Day) && now.Date <= new System.DateTime(now.Year, end.Month, end.Day) && PlayerPrefs.GetInt(_holidayList[i].title + now.Year) != 1)
                {
                    return _holidayList[i].id;
                }
            }
            return 0;
        }
    }
}
