// Stand-in for the Facebook Unity SDK (sign-in): Init and ActivateApp complete at once;
// LogInWithReadPermissions answers a logged-in result with the GAME_FACEBOOK_ID user id, or a
// cancelled one where none is set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public string UserId { get; internal set; }
    }

    class LoginResult : ILoginResult
    {
        public AccessToken AccessToken { get; internal set; }
        public string Error { get; internal set; }
        public bool Cancelled { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Runs onInitComplete before returning and ignores onHideUnity; the Facebook SDK calls
        /// back once its init finishes.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook ActivateApp");
        }

        /// <summary>
        /// Shows no dialog and ignores permissions, while the Facebook SDK asks the player to log
        /// in.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string id = Environment.GetEnvironmentVariable("GAME_FACEBOOK_ID");
            IsLoggedIn = !string.IsNullOrEmpty(id);
            LoginResult result = IsLoggedIn
                ? new LoginResult { AccessToken = new AccessToken { UserId = id } }
                : new LoginResult { Cancelled = true };
            callback?.Invoke(result);
        }
    }
}
