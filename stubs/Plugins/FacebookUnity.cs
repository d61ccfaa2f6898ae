// Sign-in stand-in for the Facebook SDK (namespace Facebook.Unity), with only what the game calls: it never
// signs in. FB.Init initialises and calls its init callback; a login or a share is answered as cancelled.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    // The answer to a login or a share: cancelled, with no error and no raw result.
    internal class CancelledResult : ILoginResult, IShareResult
    {
        public string Error { get { return null; } }
        public string RawResult { get { return string.Empty; } }
        public bool Cancelled { get { return true; } }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        // Never signed in.
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            UnityEngine.Debug.Log("Facebook stand-in: login cancelled");
            if (callback != null)
            {
                callback(new CancelledResult());
            }
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
                                     Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            UnityEngine.Debug.Log("Facebook stand-in: share cancelled");
            if (callback != null)
            {
                callback(new CancelledResult());
            }
        }
    }

    public class AccessToken
    {
        // Never signed in, so there is no current token.
        public static AccessToken CurrentAccessToken { get { return null; } }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }
}
