using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Facebook sign-in and sharing. GameManager adds it to its own object; that component is also
/// FbFunctions.Instance.
/// </summary>
public class FbFunctions : MonoBehaviour, ICustomFacebook
{
    public static FbFunctions Instance { get; private set; }

    private const string shareUrl = "http://www.studio.example/";
    private readonly List<string> readPermissions = new List<string> { "public_profile" };

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void CallFBInit()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete);
        }
        else
        {
            ActivateApp();
        }
    }

    private void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            ActivateApp();
        }
        else
        {
            Debug.Log("Failed to initialize the Facebook SDK");
        }
    }

    public void ActivateApp()
    {
        FB.ActivateApp();
    }

    public bool IsLoggedIn()
    {
        return FB.IsInitialized && FB.IsLoggedIn;
    }

    /// <summary>
    /// Success only when a session with an access token exists afterwards; an error or a
    /// cancelled login calls the failure callback.
    /// </summary>
    public void CallFBLogin(UnityAction CompleteMethod, UnityAction CompleteMethodFail)
    {
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
                if (FB.IsInitialized) CallFBLogin(CompleteMethod, CompleteMethodFail);
                else if (CompleteMethodFail != null) CompleteMethodFail();
            });
            return;
        }
        FB.LogInWithReadPermissions(readPermissions, result =>
        {
            if (result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled && IsLoggedIn() && AccessToken.CurrentAccessToken != null)
            {
                if (CompleteMethod != null)
                {
                    CompleteMethod();
                }
            }
            else
            {
                Debug.Log("Facebook login failed" + (result != null && !string.IsNullOrEmpty(result.Error) ? ": " + result.Error : ""));
                if (CompleteMethodFail != null)
                {
                    CompleteMethodFail();
                }
            }
        });
    }

    /// <summary>
    /// The callback runs only after a successful share; an error or a cancelled share calls nothing.
    /// </summary>
    public void ShareOnFacebook(UnityAction CompleteMethod)
    {
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
                if (FB.IsInitialized) ShareOnFacebook(CompleteMethod);
            });
            return;
        }
        FB.ShareLink(new Uri(shareUrl), callback: result =>
        {
            if (result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                if (CompleteMethod != null)
                {
                    CompleteMethod();
                }
            }
            else
            {
                Debug.Log("Facebook share failed" + (result != null && !string.IsNullOrEmpty(result.Error) ? ": " + result.Error : ""));
            }
        });
    }

    /// <summary>
    /// The signed-in user (its id; the name is not asked for), or null when nobody is signed in.
    /// </summary>
    public void GetUserInfo(UnityAction<FbUser> CompleteMethod)
    {
        FbUser user = null;
        if (IsLoggedIn() && AccessToken.CurrentAccessToken != null)
        {
            user = new FbUser { id = AccessToken.CurrentAccessToken.UserId };
        }
        if (CompleteMethod != null)
        {
            CompleteMethod(user);
        }
    }
}
