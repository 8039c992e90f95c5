/*
 * Fills a player statistics panel once in Start from PlayerData and PlayerExpManager, formatting
 * distance, play time and speeds. OnClose tells MainPanel to close the panel, plays a click and
 * destroys the window.
 */
using UnityEngine;using UnityEngine.UI;

public class UIPlayerDetailPanel : WWindow
{
    public Text     txtLevel;
    public Text     txtNumOfGamePlayed;
    public Text     txtTotalTime;
    public Text     txtTotalDis;
    public Text     txtMaxSpeed;
    public Text     txtAveSpeed;
    public Text     txtTotalOvertake;
    public Text     txtNumOfCrashes;
    public Text     txtNumOfContinue;
    public Text     txtTotalGold;
    public Text     txtTotalDiamond;

    void Start()
    {
        txtLevel.text = PlayerExpManager.instance.GetPlayerLever() + "";      
        txtNumOfGamePlayed.text = PlayerData.instance.totalGamePlayed + "";
        txtTotalDis.text = System.Math.Round(PlayerData.instance.totalDistance, 2) + " KM";
        // totalTime is read as seconds. Casting TotalHours to int lets hours go past 24: 90061
        // seconds shows "25 : 01 : 01".
        System.TimeSpan playTime = new System.TimeSpan(0,0,PlayerData.instance.totalTime);            
        txtTotalTime.text = ((int)playTime.TotalHours).ToString().PadLeft(2, '0') + " : " + playTime.Minutes.ToString ().PadLeft (2, '0') + " : " + playTime.Seconds.ToString ().PadLeft(2, '0');
        txtMaxSpeed.text = PlayerData.instance.maxSpeed + " KM/H";
        // Distance in km over time in seconds, times 3600, gives km/h. For example, 10 km over
        // 1800 s gives 20 KM/H. A zero time shows 0 instead of dividing.
        txtAveSpeed.text = System.Math.Round(PlayerData.instance.totalTime > 0 ? PlayerData.instance.totalDistance/ PlayerData.instance.totalTime * 3600 : 0, 2) + " KM/H";
        txtTotalOvertake.text = PlayerData.instance.totalOvertake + "";
        txtNumOfCrashes.text = PlayerData.instance.totalCrash + "";
        txtNumOfContinue.text = PlayerData.instance.totalContinues + "";
        txtTotalGold.text = PlayerData.instance.totalGold + "";
        txtTotalDiamond.text = PlayerData.instance.totalDiamond + "";
    }
    
    public void OnClose()
    {
        MainPanel.instance.ClosePlayerDetailPanel();
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
