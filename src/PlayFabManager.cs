/*
 * Saves the player's game status to PlayFab user data and loads it back, logging in through
 * Facebook first when no PlayFab ID is held. SaveDataOnCloud and LoadDataFromCloud record the
 * requested operation in currentOperation, and after a successful login LoginFacebookSucces calls
 * that operation again. Listeners receive progress through the static onCloudOperation event,
 * first as Waiting and then as Success or Fail. To save, the data goes to JSON, then bytes, then
 * encryption, then Base64 under the key "GameSave". Loading reverses these steps.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Constants.PlayerPref;

public class PlayFabManager : MonoBehaviour
{
    /// <summary>
    /// The event is static, so subscribers get results from any instance. TriggerCloudOperation
    /// skips raising it when nobody is subscribed.
    /// </summary>
    public static event CloudOperation onCloudOperation;

    private string saveCloudFileName = "GameSave";
    private string playFabID;
    private Operation currentOperation;

    public static void TriggerCloudOperation(Operation operation, ResultOperation result)
    {
        if (onCloudOperation != null)
        {
            onCloudOperation(operation, result);
        }
    }

    public void GetServerTime(System.Action<PlayFabError> onServerTimeFailed, System.Action<GetTimeResult> onServerTimeSuccess)
    {
        GetTimeRequest request = new GetTimeRequest();

        PlayFabClientAPI.GetTime(request, onServerTimeSuccess, onServerTimeFailed);
    }

    private void LinkFacebookAccount(string token)
    {
        var request = new LinkFacebookAccountRequest
        {
            AccessToken = token,
            ForceLink = false
        };
        PlayFabClientAPI.LinkFacebookAccount(request,
                                            (result) =>
                                            {

                                            },
                                            (error) =>
                                            {
                                            });
    }

    #region Login

    private void LoginOnPlayFabWithFacebook()
    {
        print("APELEZ FUNCTIA SA MA LOGHEZ CU FACEBOOK");
        // When Facebook is not logged in, FbFunctions is asked to log in with this method as its
        // success callback, so control comes back here once a token exists. A failed Facebook
        // login reports a Login Fail.
        if (FbFunctions.Instance.IsLoggedIn())
        {
            print("INTRU SA MA LOGHEZ CU FACEBOOK");
            // CreateAccount true makes PlayFab create an account for a Facebook user it does not
            // know yet, instead of failing.
            var request = new LoginWithFacebookRequest
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true,
                AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString
            };

            PlayFabClientAPI.LoginWithFacebook(request,
                (result) =>
                {
                    LoginFacebookSucces(result);
                    print("LOGAT CU SUCCES PE PLAYFAB");
                },
                (error) =>
                {
                    print("FAIL LA LOGIN PE PLAYFAB");
                    LoginFacebookFail(error);

                });
        }
        else
        {
            FbFunctions.Instance.CallFBLogin(LoginOnPlayFabWithFacebook, FailLoginOnPlayFabWithFacebook);
        }
    }

    private void FailLoginOnPlayFabWithFacebook()
    {
        TriggerCloudOperation(Operation.Login, ResultOperation.Fail);
    }

    private void LoginFacebookFail(PlayFabError error)
    {
        TriggerCloudOperation(Operation.Login, ResultOperation.Fail);
    }

    private void LoginFacebookSucces(LoginResult result)
    {
        // Storing the ID lets later save and load calls skip the login step.
        playFabID = result.PlayFabId;

        // Any operation other than Save leads to a load.
        if (currentOperation == Operation.Save)
        {
            SaveDataOnCloud();
        }
        else  //when you press load
        {
            LoadDataFromCloud();
        }
    }

    #endregion Login

    #region SaveData

    public void SaveDataOnCloud()
    {
        // Waiting is sent before the login check. When the save has to go through login first,
        // this method runs again afterwards and sends Waiting a second time.
        TriggerCloudOperation(Operation.Save, ResultOperation.Waiting);
        currentOperation = Operation.Save;
        if (playFabID != null)
        {
            SavedPlayerProperties playerData = GameManager.Instance.GameStatus.GetUserSavedProperties();
            string jsonData = JsonUtility.ToJson(playerData);
            byte[] bytesData = BinarySerializationUtility.GetBytes(jsonData);
            // The bytes are encrypted through ref, and Base64 turns the encrypted result into
            // text, because user data values are strings.
            BinarySerializationUtility.EncryptData(ref bytesData);
            jsonData = System.Convert.ToBase64String(bytesData);
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string> {
                    { saveCloudFileName, jsonData },
                }
            };
            PlayFabClientAPI.UpdateUserData(request, SaveOnCloudSuccess, SaveOnCloudError);
        }
        else
        {
            LoginOnPlayFabWithFacebook();
        }
    }

    private void SaveOnCloudError(PlayFabError error)
    {
        TriggerCloudOperation(Operation.Save, ResultOperation.Fail);
        print("SAVE ON CLOUD FAILLLLLLLLLLLL");
        print(error.ErrorMessage);
    }

    private void SaveOnCloudSuccess(UpdateUserDataResult result)
    {
        TriggerCloudOperation(Operation.Save, ResultOperation.Success);
        print("SAVE ON CLOUD SUCCESSSSSSSS");
    }

    #endregion SaveData

    #region LoadData

    public void LoadDataFromCloud()
    {
        TriggerCloudOperation(Operation.Load, ResultOperation.Waiting);
        currentOperation = Operation.Load;
        if (playFabID != null)
        {
            // With Keys set to null, the request asks for every key of this player's data.
            var request = new GetUserDataRequest()
            {
                PlayFabId = playFabID,
                Keys = null
            };
            PlayFabClientAPI.GetUserData(request, (result) =>
            {
                // When there is no data, nothing is applied but success is still reported, so the
                // local game status stays as it was.
                if (result.Data == null || result.Data.Count == 0)
                {
                    Debug.Log("No user data available" + result.Data + "   " + (result.Data == null ? 0 : result.Data.Count));
                }
                else
                {
                    // This reverses the save: Base64 to bytes, decryption in place, bytes to a
                    // JSON string, then SavedPlayerProperties, which replaces the current game
                    // status.
                    byte[] bytesData = System.Convert.FromBase64String(result.Data[saveCloudFileName].Value);
                    BinarySerializationUtility.DecryptData(ref bytesData);
                    SavedPlayerProperties data = JsonUtility.FromJson<SavedPlayerProperties>(BinarySerializationUtility.GetString(bytesData));
                    GameManager.Instance.GameStatus.SetUserSavedProperties(data);
                }
                LoadFromCloudSuccess(result);
            }, (error) =>
            {
                LoadFromCloudFail(error);
            });
        }
        else
        {
            LoginOnPlayFabWithFacebook();
        }
    }

    private void LoadFromCloudFail(PlayFabError error)
    {
        // Load failures send Fail to listeners and print PlayFab's error message.
        TriggerCloudOperation(Operation.Load, ResultOperation.Fail);
        print("LOAD FROM CLOUD FAILLLLLLLLLLLLLL");
        print(error.ErrorMessage);
    }

    private void LoadFromCloudSuccess(GetUserDataResult result)
    {
        TriggerCloudOperation(Operation.Load, ResultOperation.Success);
        print("LOAD FROM CLOUD SUCCESSSSSSSS");
    }

    #endregion LoadData
}
