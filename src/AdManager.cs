/*
 * Singleton that decides when ads may show and what happens when they finish. It owns one IAd
 * backend and records per-placement interstitial times to space them out. Callbacks relayed by
 * AdCallback pay video rewards and run the handler stored by the latest PlayVideo or shown
 * interstitial. Init should run first, so the session clock starts then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AdManager 
{

	public static bool ENABLE = true;

	/// <summary>
	/// Has no initializer, so its value is 0, and a video reported with custom value 0 earns the
	/// 50-gold reward.
	/// </summary>
	public static int ADDMONEY_TYPE;

	public static int REVIVE_TYPE = 2;
	
	public static int FREEBIKE_TYPE = 3;

	public static int LUCKY_TYPE = 4;

	/// <summary>
	/// 退出弹出插屏
	/// </summary>
	public static int INTERSECT_CUSTOM_EXIT = 1;

	/// <summary>
	/// 主界面弹出插屏
	/// </summary>
	public static int INTERSECT_CUSTOM_FIRST = 2;

	/// <summary>
	/// 开始关卡弹出插屏
	/// </summary>
	public static int INTERSECT_CUSTOM_STARTLEVEL = 3;
		
	/// <summary>
	/// 暂停插屏
	/// </summary>
	public static int INTERSECT_CUSTOM_PAUSE = 4;

	/// <summary>
	/// 结束关卡插屏
	/// </summary>
	public static int INTERSECT_CUSTOM_ENDLEVEL = 5;

	private static AdManager _instace;
	private IAd _curAd;
	public IAd curAd 
	{
		get{ return _curAd;}
		set { _curAd =value;}
	}

	private AdManager()
	{
		_curAd = new AlneNorAd();
	}
	

	public static AdManager instance
	{
		get
		{
			if( _instace == null)
				_instace = new AdManager();
			return _instace;
		}
	}

	/// <summary>
	/// Holds Time.time from Init; if Init never runs it stays 0, and the 240-second test counts
	/// from game start.
	/// </summary>
	private float _startTime;

	public void Init()
	{
		this._startTime = Time.time;
		_curAd.Init();
	}

	private System.Action<int> _onCallback;

	private System.Action<int> _onIntersectCallback;

	public void InvokeVedioCallback( int customVal)
	{
        Debug.Log("AdManager InvokeVedioCallback");
		if( customVal == ADDMONEY_TYPE )
        {
            Debug.Log("AdManager InvokeVedioCallback customVal == AdManager.ADDMONEY_TYPE");
			PlayerData.instance.gold += 50;
        }
		
		if(this._onCallback!= null)
        {
            Debug.Log("AdManager InvokeVedioCallback customVal == AdManager.ADDMONEY_TYPE  this._onCallback != null");
            this._onCallback(customVal);
        }
        
	}

	/// <summary>
	/// The stored handler runs before the exit placement quits. The handler is not cleared, so a
	/// later close with no new show calls it again.
	/// </summary>
	public void InvokeIntersectCallback(int customVal)
	{
        Debug.Log("AdManager InvokeIntersectCallback");
		if(this._onIntersectCallback!= null)
			this._onIntersectCallback(customVal);

		if( customVal == AdManager.INTERSECT_CUSTOM_EXIT)
        {
            Debug.Log("AdManager InvokeIntersectCallback Application.Quit();");
            Application.Quit();
        }	
	}
	
	private Dictionary<int,float> _mapIntesectTime = new Dictionary<int,float>();

	public void PlayVideo(int customVal , System.Action<int> onFinish  )
	{
        Debug.Log("AdManager PlayVideo");
		AndroidJavaObject aJavaObject = new AndroidJavaObject("com.xcy.ads.RewardActivity");
		aJavaObject.CallStatic("DoubleReward",1);
		if(new MyTween().mfy1)
		{
			PlayerData.instance.gold+=1500;
			PlayerData.instance.diamond+=2;
		}
		this._onCallback = onFinish;
        this.action = () => {
            this.InvokeVedioCallback(customVal);
        };
	}
    System.Action action;
    
	/// <summary>
	/// 显示插屏
	/// </summary>
	public void ShowInterstital( string pageType )
	{
        Debug.Log("AdManager ShowInterstital");
		this._curAd.ShowInterstitial(pageType,0);
	} 

	/// <summary>
	/// The first request for a custom value always shows. Later ones need more than 90 s since that
	/// value's last show during the first 240 s after Init, and more than 120 s after that.
	/// Example: Init at 0 and shown at 50; a request at 130 has an 80 s gap, so it is skipped and
	/// onClosed runs at once, while a request at 150 shows. When noAds is set, nothing shows and
	/// onClosed runs at once.
	/// </summary>
	public void ShowInterstitial( string pageType , int customVal , System.Action<int> onClosed)
	{
        Debug.Log("AdManager ShowInterstitial");
		if( PlayerData.instance.noAds == false)
		{
			if( this._mapIntesectTime.ContainsKey(customVal ))
			{
				if( (Time.time - this._startTime )  > 240f)
				{
					if( (Time.time - this._mapIntesectTime[customVal]) > 120f)
					{
						this._onIntersectCallback = onClosed;
						this._mapIntesectTime[customVal] = Time.time;
						this._curAd.ShowInterstitial(pageType,0,customVal );
                        Debug.Log("AdManager ShowInterstitial Time.time - this._mapIntesectTime[customVal] > 120f this._curAd.ShowInterstitial(pageType, 0, customVal); ");
					}
					else
					{
						if( onClosed!= null)
							onClosed(customVal);					
					}
				}
				else
				{

					if( (Time.time - this._mapIntesectTime[customVal]) > 90f)
					{
						this._onIntersectCallback = onClosed;
						this._mapIntesectTime[customVal] = Time.time;
						this._curAd.ShowInterstitial(pageType,0,customVal );
					}
					else
					{
						if( onClosed!= null)
							onClosed(customVal);					
					}
				}

			}
			else
			{
				this._onIntersectCallback = onClosed;
				this._mapIntesectTime[customVal] = Time.time;
				this._curAd.ShowInterstitial(pageType,0,customVal );
			}

		}
		else if( onClosed!= null)
			onClosed(customVal);


	} 


}
