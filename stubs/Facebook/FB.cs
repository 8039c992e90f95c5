// Stand-in for the Facebook SDK for Unity (Facebook.Unity; the sign-in service is not on this
// machine): FB.Init succeeds and calls back at once; every login answers with an error, never a
// token.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public IEnumerable<string> Permissions { get; } = new string[0];
    }

    public static class FB
    {
        public static void Init(InitDelegate onInitComplete = null)
        {
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(new LoginResult());
        }

        private class LoginResult : ILoginResult
        {
            public string Error
            {
                get { return "Facebook sign-in is not available."; }
            }

            public AccessToken AccessToken
            {
                get { return null; }
            }
        }
    }
}
