/*
 * Wraps the running Android activity for ad calls and holds the shared values for banner position
 * and page keys. Init fetches the current activity on Android only. CallMethod<T> forwards a named
 * Java call to that activity, so Init must run first. Every other member only writes a debug log.
 * The Has and CheckCtrl queries always return true, so callers see every ad type as available.
 * AlneNorAd adds only static values and is the backend AdManager creates.
 */
using UnityEngine;

public class AlneNorAd : AdBase 
{
	/// <summary>
	/// 在屏幕上方
	/// </summary>
	public static int TOP = 48;
	/// <summary>
	/// 在屏幕下方
	/// </summary>
	public static int BOTTOM = 80;

	/// <summary>
	/// 各个事件的key
	/// </summary>
	public  static string PAGE_HOME  = "home";    //主页

	public  static string PAGE_MAIN = "main";   //开始关卡

	public  static string PAGE_PAUSE = "pause";  //暂停

	public  static string PAGE_EXIT = "exit";   //退出

	public  static string PAGE_LEVEL = "level";  //关卡完成
}

public class AdBase : IAd
{
	/// <summary>
	/// Stays null until Init runs on Android, and stays null on other platforms.
	/// </summary>
	protected AndroidJavaObject _aJavaObject;

	public bool enable
	{
		get;
		set;
	}

	public void CallMethod( string name , params object[] agrus )
	{
		Debug.Log("adbase CallMethod");
	}

	/// <summary>
	/// The arguments array is passed straight to the Java method, and its result is converted to T;
	/// this needs a successful Init on Android, since _aJavaObject is used directly.
	/// </summary>
	public T CallMethod<T>( string name, params object[] agrus)
	{
		return _aJavaObject.Call<T>(name, agrus);
	}

	public void Init()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// UnityPlayer's static currentActivity field holds the Android activity that hosts the
			// game.
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			_aJavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");  
			if( _aJavaObject == null)
			{
				Debug.LogError("Can not fetch the android java object");
			}
		}
		
	}

    public void ShowInterstitial()
    {
        Debug.Log("adbase ShowInterstitial");
    }

    public void ShowInterstitial(string pageType, int adType)
	{
        Debug.Log("adbase ShowInterstitial");
	}

	public void ShowInterstitial(string pageType, int adType, int customVal)
	{
        Debug.Log("adbase ShowInterstitial");
	}

	public void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal)
	{
        Debug.Log("adbase ShowSpecialInterstitial");
	}

	public virtual void ShowBanner(int anchor, string pageType)
	{
        Debug.Log("adbase ShowBanner");
	}
	
	public void HideBanner()
	{
        Debug.Log("adbase HideBanner");
	}
	
	public bool HasBanner()
	{
        Debug.Log("adbase HasBanner");
        return true;
	}

	public void ShowVideo( int customVal , string pageType )
	{
        Debug.Log("adbase ShowVideo");	
	}

	/// <summary>
	/// Returns true without logging, unlike the other queries.
	/// </summary>
	public bool HasVideo( string pageType)
	{
        return true;
	}

	public void ShowMore( string pageType  )
	{
        Debug.Log("adbase ShowMore");	
	}
	
	public bool HasMore(string pageType)
	{
        Debug.Log("adbase HasMore");
        return true;
	}

	public void ShowNative( int width ,  int height , int x,  int y  ,string pageType)
	{
        Debug.Log("adbase ShowNative");
	}

	public bool HasNative( string pageType )
	{
        Debug.Log("adbase HasNative");
        return true;
	}

	public void HideNative()
	{
        Debug.Log("adbase HideBanner");
	}

	public bool HasInterstitialGift( string pageType)
	{
        Debug.Log("adbase HasInterstitialGift");
        return true;
	}


	/// <summary>
	/// 调用礼品展示
	/// </summary>
	public void ShowGift( string pageType , int customVal )
	{
        Debug.Log("adbase ShowGift");	
	}

	/// <summary>
	/// 查询控制点开关
	/// </summary>
	public bool CheckCtrl(string key)
	{
        Debug.Log("adbase CheckCtrl");
        return true;
	}

	/// <summary>
	/// 是否有插屏广告可以显示
	/// </summary>
	public bool HasInterstitial(string pageType)
	{
        Debug.Log("adbase HasInterstitial");
        return true ;
	}
	
	/// <summary>
 	/// 触发自定义事件
    /// </summary>
	public void TrackEvent(string key)
	{
        Debug.Log("adbase TrackEvent");
	}

	public void ShowExit()
	{
        Debug.Log("adbase ShowExit");
        Debug.Log("adbase ShowExit2");
	}
	
	public void SetNotificationText( string title ,  string longTimePass , string oneDayPass )
	{
        Debug.Log("adbase SetNotificationText");
	}
	
	public void SetLevel(int level  )
	{
        Debug.Log("adbase SetLevel");
	}

}
