/*
 * Logs in with the device's unique identifier as custom id, creating an account on first use, and
 * sets two flags for callers to poll: isWaitingForLogin, true until either answer arrives, and
 * askForUserName, true when the profile has no display name.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs the device into PlayFab, creating the account the first time.
/// </summary>
public class PlayFabAuthService : Singleton<PlayFabAuthService>
{
    public bool askForUserName;
    public bool isWaitingForLogin;

    public void Authenticate(Authtypes authType)
    {
        isWaitingForLogin = true;
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            CustomId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetPlayerProfile = true }
        },
        result =>
        {
            isWaitingForLogin = false;
            askForUserName = string.IsNullOrEmpty(result.InfoResultPayload.PlayerProfile.DisplayName);
            Log.i("Logged in as " + result.PlayFabId);
        },
        error =>
        {
            isWaitingForLogin = false;
            Log.e("Login failed: " + error.ErrorMessage);
        });
    }
}
