// Stand-in for the Facebook SDK (Facebook.Unity): a local sign-in. The first login on this device
// makes a token (a GUID string, kept under persistentDataPath/FacebookLocal so the same player comes
// back, as a real session does); a share succeeds at once.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IShareResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }
    }

    internal class LocalResult : ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("FB: app activated"); }

        /// <summary>
        /// The permissions are ignored and no dialog appears: the token comes from the local file
        /// and the callback runs before the call returns. The SDK asks the user to sign in and
        /// answers later.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string file = Path.Combine(Application.persistentDataPath, "FacebookLocal", "token.txt");
            string token = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            if (token.Length == 0)
            {
                token = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, token);
            }
            AccessToken.CurrentAccessToken = new AccessToken(token, "local-" + token.Substring(0, 12));
            Debug.Log("FB: logged in as " + AccessToken.CurrentAccessToken.UserId);
            callback(new LocalResult());
        }

        public static void ShareLink(Uri contentURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("FB: shared " + contentURL);
            callback(new LocalResult());
        }
    }
}
