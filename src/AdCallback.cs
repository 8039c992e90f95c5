/*
 * Receives ad-network results as string messages on a scene object and turns them into game
 * actions. Video and interstitial-close messages carry a numeric custom value, which is parsed and
 * passed to AdManager. An exit message with value 1 quits the app.
 */
using UnityEngine;
using ClientCore;

public class AdCallback : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// The string is trimmed and parsed with int.Parse, which throws on a non-numeric value, so no
	/// reward reaches AdManager in that case.
	/// </summary>
	public void VedioPlayedCallback( string strCustomVal)
	{
        Debug.Log("AdCallback VedioPlayedCallback");
		LoggerHelper.Info("VedioPlayedCallback:"+strCustomVal,true);
		AdManager.instance.InvokeVedioCallback( int.Parse(strCustomVal.Trim())  );
	}

	public void GiftPlayedCallback( string  strCustomVal)
	{
        Debug.Log("AdCallback GiftPlayedCallback");
		LoggerHelper.Info("GiftPlayedCallback:"+strCustomVal,true);
	}

	/// <summary>
	/// 退出游戏
	/// </summary>
	public void ExitCallback( string strCustomVal)
	{
        Debug.Log("AdCallback ExitCallback");
		LoggerHelper.Info("ExitCallback:"+strCustomVal,true);
		if( int.Parse(strCustomVal.Trim()) == 1)
        {
            Debug.Log("AdCallback ExitCallback  Application.Quit();");
			Application.Quit();
        }
			
	}

	/// <summary>
	/// 插屏展示
	/// </summary>
	public void InterstitialPlayedCallback( string strCustomVal)
	{
        Debug.Log("AdCallback InterstitialPlayedCallback");
	}
	
	public void InterstitialClosed( string strCustomVal)
	{
		LoggerHelper.Info("InterstitialClosed:"+strCustomVal,true);
		AdManager.instance.InvokeIntersectCallback( int.Parse(strCustomVal.Trim())  );
        Debug.Log("AdCallback InterstitialClosed");
	}
}
