/*
 * Counts the time and distance of a run on each frame while GameManager reports a run, keeps the
 * best distance on the device and sends each saved score to three PlayFab statistics. Update only
 * adds to the totals, so ResetRun must run at the start of each run, as GameManager.playGame does;
 * Save then turns the distance into the score.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Values of the current run and the best distance, kept on the device and sent to PlayFab.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    public int maxDistance;
    public int secondsPlayedPerRun;
    public float playerSpeed = 2f;
    public float actualSpeed;
    public int tapCounter;
    float runTime;
    /// <summary>
    /// Distance rolled in the current run: the ball's speed over the time played.
    /// </summary>
    float distance;

    void Awake()
    {
        maxDistance = ObscuredPrefs.GetInt("MaxDistance", 0);
    }

    void Update()
    {
        if (GameManager.Instance.inGame())
        {
            runTime += Time.deltaTime;
            // Whole seconds, truncated: 2.9 s of play shows 2.
            secondsPlayedPerRun = (int)runTime;
            // At an actualSpeed of 2 for 3 seconds, distance reaches 6.
            distance += actualSpeed * Time.deltaTime;
        }
    }

    public void ResetRun()
    {
        runTime = 0;
        distance = 0;
        secondsPlayedPerRun = 0;
        actualSpeed = 0;
        tapCounter = 0;
    }

    public void Save()
    {
        int score = (int)distance;
        // Only a higher score replaces the stored best and the label; the score goes to PlayFab in
        // every case.
        if (score > maxDistance)
        {
            maxDistance = score;
            ObscuredPrefs.SetInt("MaxDistance", maxDistance);
            ObscuredPrefs.Save();
            GameManager.Instance.UpdateGameScoreUI();
        }
        // Needs LeaderboardManager with its ProgressBar set, or this throws.
        LeaderboardManager.Instance.ProgressBar.UpdateLabel("Saving Score...");
        SaveDataToPlayFab(score);
    }

    public void SaveDataToPlayFab(int score)
    {
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
                new StatisticUpdate { StatisticName = "distance", Value = score },
                new StatisticUpdate { StatisticName = "distance_weekly", Value = score },
                new StatisticUpdate { StatisticName = "distance_daily", Value = score }
            }
        },
        result => Log.i("Score saved: " + score),
        error => Log.e("Failed to save score: " + error.ErrorMessage));
    }

    public void SavePlayerData(Dictionary<string, string> data)
    {
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data },
            result => Log.i("Player data saved"),
            error => Log.e("Failed to save player data: " + error.ErrorMessage));
    }

    /// <summary>
    /// The save is done before the first yield; yielding lets callers wait on it as a coroutine.
    /// </summary>
    public IEnumerator SaveQualityIndex(int qualityIndex)
    {
        ObscuredPrefs.SetInt("QualityIndex", qualityIndex);
        ObscuredPrefs.Save();
        yield return null;
    }
}
