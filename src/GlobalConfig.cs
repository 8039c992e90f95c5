/*
 * Shared constants and a few static tuning values read by gameplay, rewards and ad logic.
 */
using UnityEngine;
using System;

public class GlobalConfig {
	public const bool FOR_VIDEO = true;
	
	public const bool DRIVE_ON_LEFT = false;
    /// <summary>
    /// This is the reciprocal of MS_TO_KMH_FACTOR (1/2.5 = 0.4). For example, 10 becomes 25 when
    /// multiplied by 2.5 and goes back to 10 when multiplied by 0.4.
    /// </summary>
    public static float oneOverMsToKmhFactor = 0.4f;
	
	public const float OVERTAKE_VEC_DIST = 5;
	
	/// <summary>
	/// Evaluates to 1.5.
	/// </summary>
	public const float OVERTAKE_HOR_DIST = 3f/2f; 
	
	public const float MS_TO_KMH_FACTOR =  2.5f;
    public const float MAX_SPAWN_COUNT = 12f;
    public const float MIN_VEHICLE_DISTANCE = 14f; 
    public const int MAX_LEVEL_COUNT_PET_PAGE = 10;
    public const int VIEW_RANGE = 250;

    public const int KM_TO_GOLD = 100;

	/**看视频复活后加游戏时间 因为一开始看的视频是15妙 就一直沿用 **/
	public const int REVIVE_ADD_TIME = 15;
	/**复活时界面等待时间，要与程序设置的界面动画等待时间保持一致**/
	public const int REVIVE_WAIT_TIME = 5; 
	
	public const int PLAY_VIDEO_REVIVE_COUNT = 2;
	public const int MAX_PROB_VALUE = 10000;
    /// <summary>
    /// The terrain borders sit symmetrically around zero, so the playable width is 14.52. Both
    /// borders are static rather than const, so they can be changed at runtime.
    /// </summary>
    public static float RIGHT_BORDER_TERRAIN = 7.26f;
    public static float LEFT_BORDER_TERRAIN = -7.26f;

    public static bool DEBUG = false;
    /// <summary>
    /// A single Random instance shared by all callers, created once when the class is first used.
    /// </summary>
    public static readonly System.Random Srand = new System.Random();

    public const string UMENG_APP_KEY = "YOUR_UMENG_APP_KEY";
    public const int RATE_INTERVAL = 5;
    public const int SHOW_BANNER_LEVEL_GROUP = 15;
    public const int SHOW_WIND_SPEED_KMH = 60;


    public const int INTESECT_PAUSE_SPAN = 90;
    public const int INTESECT_ENDLEVEL_SPAN = 120;
    public const string MARRY_CHRISTMAS_YEAR = "MarryChristmasYear";
}
