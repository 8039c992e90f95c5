/*
 * Loads a table of per-level experience thresholds from the "Cfg/exp" XML config and uses it to
 * turn the player's total experience into a level and a progress fraction. Awake fills the list
 * for the first instance only. GetPlayerLever scans the rows in list order. GetPlayerSliderValue
 * combines that level with the thresholds of the level and of the level below it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerExpInfo{
    public int id { get;set; }
    public int experience { get; set; }
    public int gold { get; set; }
    public int diamond { get; set; }
}

public class PlayerExpManager : MonoBehaviour{
    
     private static PlayerExpManager _instance;
     public List<PlayerExpInfo> _playerExpInfoList = new List<PlayerExpInfo>();
     

     public static PlayerExpManager instance{
         get { return _instance; }
     }

     public List<PlayerExpInfo> playerExpInfoList {
        set { _playerExpInfoList = value; }
        get { return _playerExpInfoList; }
    }

    void Awake()
    {
        // Only the first instance registers itself and loads the table; any later instance keeps
        // its empty default list.
        if (_instance == null)
        {
            _instance = this;
            _playerExpInfoList = Utils.LoadXML<PlayerExpInfo>("Cfg/exp");
        }
    }

     public PlayerExpInfo GetPlayerExpInfoWithLevel(int level){
         foreach(PlayerExpInfo playerExpInfo in _playerExpInfoList){
             if(level == playerExpInfo.id){
                return playerExpInfo;
             }
         }
         return null;
     }

    /// <summary>
    /// Returns the id of the first row whose threshold is above the player's total, so rows must be
    /// in ascending order; with rows 1:100 and 2:300, 250 experience gives level 2. If no row
    /// qualifies, it returns 50.
    /// </summary>
    public int GetPlayerLever(){
        foreach(PlayerExpInfo playerExpInfo in _playerExpInfoList){
             if(PlayerData.instance.playerExp < playerExpInfo.experience){
                 return playerExpInfo.id;
             }
         }
         return 50;
     }

    public float GetPlayerSliderValue(){
        int level = GetPlayerLever();
        if(level == 50){
            return 1.0f;
        }
        if(level == 1){
            // Level 1 has no lower row, so progress counts from zero: 50 of 100 gives 0.5.
            return (float)PlayerData.instance.playerExp / GetPlayerExpInfoWithLevel(level).experience;
        }else{
            // Progress within the band between the previous level's threshold and this one's: with
            // 100 and 300 and 250 experience, (250-100)/(300-100) = 0.75.
            return (float)(PlayerData.instance.playerExp - GetPlayerExpInfoWithLevel(level - 1).experience) / (GetPlayerExpInfoWithLevel(level).experience - GetPlayerExpInfoWithLevel(level - 1).experience);
        }
    }

}
