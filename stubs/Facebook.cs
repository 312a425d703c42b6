// Stand-in for the Facebook SDK (Facebook.Unity): a local sign-in. The first login on this device
// makes a token (a GUID string, kept under persistentDataPath/FacebookLocal so the same player comes
// back, as a real session does); LogOut forgets the current token; a share succeeds at once.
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
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
        }
    }

    internal class LocalResult : ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("FB: app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string file = Path.Combine(Application.persistentDataPath, "FacebookLocal", "token.txt");
            string token = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            if (token.Length == 0)
            {
                token = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, token);
            }
            AccessToken.CurrentAccessToken = new AccessToken(token, "local-" + token.Substring(0, 12), DateTime.UtcNow.AddDays(60),
                permissions ?? new List<string>());
            Debug.Log("FB: logged in as " + AccessToken.CurrentAccessToken.UserId);
            callback?.Invoke(new LocalResult { AccessToken = AccessToken.CurrentAccessToken, RawResult = "{}" });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("FB: logged out");
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB: shared " + contentURL);
            callback?.Invoke(new LocalResult { PostId = Guid.NewGuid().ToString("N"), RawResult = "{}" });
        }
    }
}
