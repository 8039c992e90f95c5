/*
 * Runs once per scene entry. When LevelManager does not exist yet, it closes the garage loading
 * panel and keeps the screen awake. It also spawns the persistent "Global" object from
 * globalTrans, starts ads, stamps the start time and sets one package flag to show. Otherwise it
 * only destroys the level canvas.
 */
using ClientCore;
using System;
using UnityEngine;

public class Bootstrap : WWindow
{
    public Transform globalTrans;

    private void Awake()
	{
		Application.targetFrameRate = 60;
		if (LevelManager.instance == null)
		{
			UIManagerT.Singleton.DestroyWindow("StartGarageLoadingPanel");
			Screen.sleepTimeout = -1;
			Transform globalRoot = UnityEngine.Object.Instantiate(this.globalTrans);
			globalRoot.name = "Global";
			UnityEngine.Object.DontDestroyOnLoad(globalRoot);
			AdManager.instance.Init();
			PlayerData.instance.firstStartTime = DateTime.UtcNow;
			PlayerData.instance.CalcContinueStartDay();
			// Priority is novice, then special, then gold, and the recommended package is the
			// fallback, so exactly one show flag is set here.
			if (PlayerData.instance.noviceIap)
			{
				PlayerData.instance.showNovicePacke = true;
			}
			else if (PlayerData.instance.haveSpecailPackage)
			{
				PlayerData.instance.showSpecailPackage = true;
			}
			else if (PlayerData.instance.goldPackageIap)
			{
				PlayerData.instance.showgoldPackage = true;
			}
			else
			{
				PlayerData.instance.showRecommendPackage = true;
			}
		}
		else
		{
			UIManagerT.Singleton.DestroyWindow("LevelCanvas");
		}
	}

    private void Update()
	{
	}
}
