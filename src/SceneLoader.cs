/*
 * Loading-screen window. Start reports the level start to Umeng analytics, shows a random tip and
 * begins loading sceneToBeLoaded asynchronously. Update mirrors the load progress on the slider
 * and changes the tip every two seconds. sceneToBeLoaded is static and must be set before this
 * window starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : WWindow
{
    public static string sceneToBeLoaded;

    private AsyncOperation _async;

    public Slider sldProgress;

    public Text txtTip;

    public Text txtRedTips;

    private float _runTime;
    
    // Use this for initialization
    void Awake(){
               
    }

    void Start () {
        Umeng.GA.StartLevel("Loading");
        // Range with an integer maximum excludes it, so tip ids run from 1 to Count.
        txtTip.text = Language.instance.GetTipsText(Random.Range(1,Language.instance._tipsInfos.Count + 1));
        StartCoroutine(LoadScne());
    }



    IEnumerator LoadScne()
    {
        sldProgress.value = 0;
        txtRedTips.text = string.Empty;
        _async = SceneManager.LoadSceneAsync(sceneToBeLoaded);
        yield return _async;
    }

    // Update is called once per frame
    void Update () {
        if (_async != null)
        {
            sldProgress.value = _async.progress;
            // Time builds up frame by frame; the tip changes on the first frame that reaches 2
            // seconds, and then the count starts again.
            if (_runTime >= 2.0f)
            {
                txtTip.text = Language.instance.GetTipsText(Random.Range(1, Language.instance._tipsInfos.Count + 1));
                _runTime = 0;
            }

            _runTime += Time.deltaTime;
        }
    }
}
