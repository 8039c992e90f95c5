/*
 * Runs a loading screen whose slider fills in about two seconds and shows a random tip at the
 * start of each fill. When the slider is full, it tells LevelManager that loading is over.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class LevelLoding : WWindow {
    public  Slider _slider;
    public Text txtTip;
    public Text txtRedTips;
    public Image rateBar;
    public Text txtRateBar;
    public Text txtDescription;
    public Text txtTips;
    public int fakeProgressPeroid = 15;
    public GlobalMusicName musicName = GlobalMusicName.None;
	// Use this for initialization
	void Start () {
        txtTip.text = string.Empty;
        txtRedTips.text = string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
        // Value 0 marks a fresh cycle. Random.Range with an int maximum excludes that maximum, so
        // ids run from 1 to the tip count.
        if (_slider.value == 0)
        {
            txtRedTips.text = "Tips : ";
            txtTip.text = Language.instance.GetTipsText(UnityEngine.Random.Range(1, Language.instance._tipsInfos.Count + 1));
        }
        _slider.value = Mathf.MoveTowards(_slider.value, 1f, Time.deltaTime / 2f);
        if (_slider.value == 1)
        {
            // Resetting to 0 starts a new cycle, so LoadingOver(false) repeats about every two
            // seconds while Update keeps running.
            _slider.value = 0f;
            txtTip.text = string.Empty;
            txtRedTips.text = string.Empty;
            LevelManager.instance.LoadingOver(false);
        }
        
    }

     public void OnClose()
    {
        OnDestroy();
        SoundManger2.instance.StopMusic(musicName);
    }
}
