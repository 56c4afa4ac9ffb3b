/*
 * Talks to the game server's auth endpoints through Unity WWW coroutines: Verify posts a player id
 * and access token, and Register posts a player profile as JSON. Iterator methods cannot return
 * values or take out parameters. Each coroutine therefore writes its outcome into a result object
 * that the caller passes in and reads once the coroutine finishes. Both requests are stamped with
 * the platform name and app version, and debug fields can force error outcomes for testing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Apocalypse.WebApi
{
    public class AuthApi
    {
        /// <summary>
        /// When set, this replaces Application.version and makes the editor report itself as
        /// android.
        /// </summary>
        private readonly string _debugApplicationVersion = null;
        private bool _debugAuthError = false;
        private bool _debugTempProfileError = false;
        private readonly Bootstrap.CommSettings _commSettings;

        public AuthApi(Bootstrap.CommSettings commSettings)
        {
            _commSettings = commSettings;
        }

        public IEnumerator Verify(Guid playerId, Guid accessToken, AuthResult authResult)
        {
            var request = $"user={playerId}&token={accessToken}&platform={GetPlatformText()}&version={GetAppVersion()}";
            // The token is masked before logging, so the log line shows only the user id, platform
            // and version.
            GameLog.Write(GameLog.Category.Network, "verify request " + request.Replace(accessToken.ToString(), "***"));

            var formData = Encoding.UTF8.GetBytes(request);
            var www = new WWW(_commSettings.HttpServerAddress + "/auth/verify", formData);

            yield return www;

            // Set only after the request completes. A request that succeeded leaves no WWW error
            // here.
            authResult.Error = www.error;

            if (_debugAuthError || _debugTempProfileError)
            {
                authResult.Error = "test authResult error";
            }
        }

        public IEnumerator Register(PlayerProfile profile, RegisterProfileResult result)
        {
            var postHeader = new Dictionary<string, string> { { "Content-Type", "application/json" } };

            // These assignments change the caller's profile object before it is serialized.
            profile.Platform = GetPlatformText();
            profile.ClientVersion = GetAppVersion();

            var formData = Encoding.UTF8.GetBytes(JsonSerializer.ToJson(profile));
            var www = new WWW(_commSettings.HttpServerAddress + "/auth/register", formData, postHeader);

            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                try
                {
                    // The server's error body is tried as a WwwError first. If it can't be parsed,
                    // the raw WWW error text becomes the message instead.
                    result.Error = JsonSerializer.FromJson<WwwError>(www.text);
                }
                catch (Exception e)
                {
                    Debug.LogError("www error, can not parse www.text " + www.text + "\n" + e);
                    result.Error = new WwwError { Msg = www.error };
                }

                yield break;
            }

            if (_debugAuthError)
            {
                result.Error = new WwwError
                {
                    Msg = "Game update required",
                    Url = "https://updates.example/dev-board"
                };

                yield break;
            }

            result.Profile = JsonSerializer.FromJson<PlayerProfile>(www.text);
            // A parsed profile can still carry a temporary error, which is copied out so callers
            // find it next to Error.
            result.TempProfileError = result.Profile.TempError;

            if (_debugTempProfileError)
            {
                result.TempProfileError = new ClientNotSupportedError
                {
                    Msg = "Game update required",
                    Url = "https://updates.example/dev-board"
                };
            }
        }

        private string GetAppVersion()
        {
            if (_debugApplicationVersion != null)
                return _debugApplicationVersion;

            // Falls back to the literal text empty, so the request never sends a blank version.
            return string.IsNullOrEmpty(Application.version) ? "empty" : Application.version;
        }

        private string GetPlatformText()
        {
            if (Application.platform == RuntimePlatform.Android)
                return "android";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return "ios";
            // Editor builds report editor unless a debug version is set. Other non-mobile
            // platforms send the RuntimePlatform name.
            if (Application.isEditor)
                return _debugApplicationVersion != null ? "android" : "editor";

            return Application.platform.ToString();
        }
    }

    public class AuthResult
    {
        public string Error { get; set; }
    }

    public class RegisterProfileResult
    {
        public PlayerProfile Profile { get; set; }
        public WwwError Error { get; set; }
        public ClientNotSupportedError TempProfileError { get; set; }
    }
}
