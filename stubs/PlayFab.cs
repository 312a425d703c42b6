// Stand-in for the PlayFab client SDK: a local server. A Facebook token gives a stable player id
// (a hash of the token); each player's user data is a JSON file under
// persistentDataPath/PlayFabLocal/<id>.json. Callbacks run before the call returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId = "LOCAL";
    }

    public class PlayFabError
    {
        public string ErrorMessage;

        public PlayFabError(string message) { ErrorMessage = message; }

        public override string ToString() { return ErrorMessage; }
    }

    public static class PlayFabClientAPI
    {
        private static string loggedInId;

        private static string Folder { get { return Path.Combine(Application.persistentDataPath, "PlayFabLocal"); } }

        private static string FileOf(string playFabId) { return Path.Combine(Folder, playFabId + ".json"); }

        private static Dictionary<string, UserDataRecord> Read(string playFabId)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, UserDataRecord>>(File.ReadAllText(FileOf(playFabId)))
                ?? new Dictionary<string, UserDataRecord>();
        }

        private static void Write(string playFabId, Dictionary<string, UserDataRecord> data)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FileOf(playFabId), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        /// <summary>
        /// Returns this machine's UTC clock, not the server time that PlayFab returns.
        /// </summary>
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            resultCallback?.Invoke(new GetTimeResult { Time = DateTime.UtcNow });
        }

        /// <summary>
        /// TitleId is not checked and the token is never verified with Facebook here. PlayFab
        /// checks the Facebook access token before it signs the player in.
        /// </summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(request.AccessToken))
            {
                errorCallback?.Invoke(new PlayFabError("Invalid Facebook access token"));
                return;
            }
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(request.AccessToken));
            string id = Convert.ToHexString(hash, 0, 8);
            if (!File.Exists(FileOf(id)))
            {
                if (request.CreateAccount != true)
                {
                    errorCallback?.Invoke(new PlayFabError("User not found"));
                    return;
                }
                Write(id, new Dictionary<string, UserDataRecord>());
            }
            loggedInId = id;
            resultCallback?.Invoke(new LoginResult { PlayFabId = id });
        }

        /// <summary>
        /// The token and ForceLink are ignored and no link is stored. PlayFab attaches the Facebook
        /// account to the signed-in player, and fails if another player already holds it unless
        /// ForceLink is set.
        /// </summary>
        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (loggedInId == null)
                errorCallback?.Invoke(new PlayFabError("Must be logged in to call this method"));
            else
                resultCallback?.Invoke(new LinkFacebookAccountResult());
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (loggedInId == null || !File.Exists(FileOf(loggedInId)))
            {
                errorCallback?.Invoke(new PlayFabError("Must be logged in to call this method"));
                return;
            }
            Dictionary<string, UserDataRecord> data = Read(loggedInId);
            if (request.Data != null)
                foreach (KeyValuePair<string, string> pair in request.Data)
                    data[pair.Key] = new UserDataRecord { Value = pair.Value };
            Write(loggedInId, data);
            resultCallback?.Invoke(new UpdateUserDataResult());
        }

        /// <summary>
        /// Keys is ignored and every record comes back. PlayFab returns only the listed keys when
        /// Keys is given.
        /// </summary>
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string id = request.PlayFabId ?? loggedInId;
            if (id == null)
            {
                errorCallback?.Invoke(new PlayFabError("Must be logged in to call this method"));
                return;
            }
            if (!File.Exists(FileOf(id)))
            {
                errorCallback?.Invoke(new PlayFabError("User not found: " + id));
                return;
            }
            resultCallback?.Invoke(new GetUserDataResult { Data = Read(id) });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class GetTimeRequest { }

    public class GetTimeResult { public DateTime Time; }

    public class LoginWithFacebookRequest
    {
        public string TitleId;
        public bool? CreateAccount;
        public string AccessToken;
    }

    public class LoginResult { public string PlayFabId; }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
        public bool? ForceLink;
    }

    public class LinkFacebookAccountResult { }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }

    public class UpdateUserDataResult { }

    public class GetUserDataRequest
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }

    public class UserDataRecord { public string Value; }
}
