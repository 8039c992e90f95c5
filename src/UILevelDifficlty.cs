/*
 * Warning window shown before a level. SetInfo stores the level and shows either the impossible or
 * the difficult panel. OnPlayAnyway loads the stored level, while OnGarage shows a top banner and
 * opens the garage; both call OnClose first.
 */
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class UILevelDifficlty : WWindow
{
    private static UILevelDifficlty _instance;

    public GameObject diff;
    public GameObject impos;

    public Toggle selectToggle;

    private LevelInfo _levelInfo;
    public static UILevelDifficlty instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The toggle is the inverse of showUIdiff: checked means showUIdiff is false, and
        // OnToggleShow writes it back the same way.
        selectToggle.isOn = !PlayerData.instance.showUIdiff;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetInfo(LevelInfo level, bool isimpossible)
    {
        _levelInfo = level;
        if (isimpossible)
        {
            impos.SetActive(true);
            diff.SetActive(false);
        }
        else
        {
            impos.SetActive(false);
            diff.SetActive(true);
        }

    }

    public void OnToggleShow()
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.showUIdiff = selectToggle.isOn ? false : true;
    }


    public void OnGarage()
    {
        OnClose();
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        UIController.instance.OpenGaragePanelT();
    }

    /// <summary>
    /// SetInfo must have run first, or _levelInfo is null.
    /// </summary>
    public void OnPlayAnyway()
    {
        OnClose();
        LevelManager.instance.LoadLevel(_levelInfo);
    }

    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
