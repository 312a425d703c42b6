/*
 * Social sign-in and sharing contract: init, activation, login, sharing and user info, with
 * results delivered to the passed callbacks.
 */
using UnityEngine.Events;

public interface ICustomFacebook
{
    void ActivateApp();
    void CallFBInit();
    void CallFBLogin(UnityAction CompleteMethod, UnityAction CompleteMethodFail);
    void ShareOnFacebook(UnityAction CompleteMethod);
    void GetUserInfo(UnityAction<FbUser> CompleteMethod);
}
