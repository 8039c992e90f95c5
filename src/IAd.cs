/*
 * The ad network as AdManager holds it (AdManager.curAd). AdBase implements it.
 */
public interface IAd
{
    bool enable { get; set; }

    /// <summary>
    /// CallMethod takes its arguments as a params array, so a caller may pass none. The generic
    /// overload returns the call's result typed as T.
    /// </summary>
    void CallMethod(string name, params object[] agrus);

    T CallMethod<T>(string name, params object[] agrus);

    void Init();

    void ShowInterstitial();

    void ShowInterstitial(string pageType, int adType);

    void ShowInterstitial(string pageType, int adType, int customVal);

    /// <summary>
    /// Unlike the ShowInterstitial overloads, this one also takes isShowBefore along with page
    /// type, ad type and custom value.
    /// </summary>
    void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal);

    void ShowBanner(int anchor, string pageType);

    void HideBanner();

    bool HasBanner();

    void ShowVideo(int customVal, string pageType);

    bool HasVideo(string pageType);

    void ShowMore(string pageType);

    bool HasMore(string pageType);

    void ShowNative(int width, int height, int x, int y, string pageType);

    bool HasNative(string pageType);

    void HideNative();

    bool HasInterstitialGift(string pageType);

    void ShowGift(string pageType, int customVal);

    bool CheckCtrl(string key);

    bool HasInterstitial(string pageType);

    void TrackEvent(string key);

    void ShowExit();

    void SetNotificationText(string title, string longTimePass, string oneDayPass);

    void SetLevel(int level);
}
