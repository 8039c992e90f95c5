/*
 * Holds one level's configuration as settable properties, plus two values derived from them.
 */
using UnityEngine;

public class LevelInfo {

    public int id { get; set; }
    public int group { get; set; }
    public string name { get; set; }
    public string desc { get; set; }

    public int passTime { get; set; }

    public LevelType levelType { get; set; }
    public TrackType trackType { get; set; }
    public int distance { get; set; }
    public int param1 { get; set; }
    public int param2 { get; set; }

    public int prize { get; set; }

    /// <summary>
    /// True for Gold, Endless, TimeTrial and MultiPlayer levels; every other level type gives
    /// false.
    /// </summary>
    public bool special {
        get
        {
            return levelType == LevelType.Gold || levelType == LevelType.Endless
                || levelType == LevelType.TimeTrial ||levelType == LevelType.MultiPlayer;
        }
    }
    public SceneType sceneType { get; set; }
    public SceneTime sceneTime { get; set; }
    public int maxSpeed { get; set; }
    public int minSpeed { get; set; }
    public int cashFirst { get; set; }
    public int prizeFirst { get; set; }

    public int minVehicles { get; set; }
    public int maxVehicles { get; set; }
    public int luckyTask { get; set; }
    public int skipCash { get; set; }

    /// <summary>
    /// Joins the two enum names with an underscore, giving a name of the form SceneType_SceneTime.
    /// </summary>
    public string sceneName
    {
        get { return this.sceneType.ToString() + "_" + this.sceneTime.ToString();}
    }

    public int roadblock { get; set; }
}
