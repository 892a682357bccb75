/*
 * Runs once at start: asks for a silent login, waits until PlayFabAuthService clears its waiting
 * flag, and fetches the title data only if a session then exists. A failed login or fetch is not
 * retried, and a missing key leaves the earlier value in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs in silently at start, then loads the title's remote "config" into DynamicData and hands
/// the "rewards" payload to RewardsUpdated.
/// </summary>
public class DataSyncManager : Singleton<DataSyncManager>
{
    public Action<Rewards> RewardsUpdated;

    IEnumerator Start()
    {
        PlayFabAuthService.Instance.Authenticate(Authtypes.Silent);
        yield return new WaitUntil(() => !PlayFabAuthService.Instance.isWaitingForLogin);
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            PlayFabClientAPI.GetTitleData(new GetTitleDataRequest { Keys = new List<string> { "config", "rewards" } },
                result =>
                {
                    string json;
                    if (result.Data.TryGetValue("config", out json))
                    {
                        DynamicData.Config = JsonConvert.DeserializeObject<Config>(json);
                    }
                    // With no subscriber to RewardsUpdated, the rewards payload is not parsed at
                    // all.
                    if (result.Data.TryGetValue("rewards", out json) && RewardsUpdated != null)
                    {
                        RewardsUpdated(JsonConvert.DeserializeObject<Rewards>(json));
                    }
                },
                error => Log.e("Failed to load title data: " + error.ErrorMessage));
        }
    }
}
