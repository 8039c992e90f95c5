/*
 * The game's Facebook sign-in: Init starts the SDK, FBLogin starts it and asks for a login with
 * read permissions, then answers through one of the two callbacks.
 */
using System.Collections.Generic;
using Facebook.Unity;

public static class MyFB
{
    public delegate void OnFBLoginSucced(AccessToken token);

    public delegate void OnFBLoginFaild(bool isCancel, string errorInfo);

    public static void Init()
    {
        FB.Init();
    }

    /// <summary>
    /// ok gets the access token of a granted login. Otherwise fail gets the error; a login that
    /// ends with neither token nor error was cancelled by the player.
    /// </summary>
    public static void FBLogin(OnFBLoginSucced ok, OnFBLoginFaild fail)
    {
        FB.Init(delegate ()
        {
            FB.LogInWithReadPermissions(new List<string> { "public_profile" }, delegate (ILoginResult result)
            {
                if (string.IsNullOrEmpty(result.Error) && result.AccessToken != null)
                {
                    ok(result.AccessToken);
                }
                else
                {
                    fail(string.IsNullOrEmpty(result.Error), result.Error);
                }
            });
        });
    }
}
