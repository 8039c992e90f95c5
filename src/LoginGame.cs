/*
 * Runs a start screen with a Facebook login and a local screenshot preview. Awake hides the
 * preview image and initialises MyFB before any button can be pressed. Login hands two static
 * callbacks to MyFB.FBLogin, and these only log the granted permissions or the error. Play loads
 * the StartGarage scene. Share captures the screen in a coroutine and shows it in the preview.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginGame : MonoBehaviour
{

    public Button FBLoginBtn;
    public Button playBtn;
    public RawImage img;

    void Awake()
    {
        img.gameObject.SetActive(false);
        MyFB.Init();
    }

    void Start()
    {

    }

    static void OnFBLoginSucced(AccessToken token)
    {
        foreach (var permission in token.Permissions)
        {
            Debug.Log("---------" + permission);
        }

    }

    static void OnFBLoginFaild(bool isCancel, string errorInfo)
    {
        Debug.Log("============" + errorInfo);
    }

    public void OnClickFBLoginBtn()
    {
        MyFB.FBLogin(OnFBLoginSucced, OnFBLoginFaild);
    }

    public void OnClickPlayBtn()
    {
        SceneManager.LoadScene("StartGarage");
    }

    public void OnClickShare()
    {
        StartCoroutine(TakeScreenshot());
    }

    IEnumerator TakeScreenshot()
    {
        // ReadPixels must wait until the frame has finished rendering, or it captures an
        // incomplete back buffer.
        yield return new WaitForEndOfFrame();

        //获取手机屏幕的大小
        int width = Screen.width;
        int height = Screen.height;

        // The texture is full screen size with no alpha channel, and each share creates a new one.
        Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the read pixels so the RawImage can display them.
        screenshot.Apply();

        img.gameObject.SetActive(true);
        img.texture = screenshot;
 
    }


    static void APICallback(IGraphResult result)
    {
        Debug.Log("=========test");
    }

    public void OnClickInfo()
    {

    }

    public void OnClickInvite()
    {

    }
}
