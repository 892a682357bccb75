/*
 * Picks a quality level per device and applies its frame-rate and shadow settings. With no saved
 * index, Start takes the current QualitySettings level and checks the FPS every waitTime seconds.
 * Each reading below MIN_FPS lowers the index by one and applies it, and the first reading at or
 * above it saves the index and reports it to analytics. A saved index is applied at once with no
 * checks. For example, starting at 5 with 18 FPS goes to 4, and a later 40 FPS saves 4.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QualityManager : Singleton<QualityManager>
{
    public int QUALITY_INDEX = 5;
    public Text qualityUIText;
    public int MIN_FPS = 22;
    float waitTime = 5.0f;
    public bool SHOW_PARTICLES = true;
    public bool GEM_ANIMATION = true;
    public int TARGET_FPS = 60;

    void Start()
    {
        Application.targetFrameRate = TARGET_FPS;
        QUALITY_INDEX = ObscuredPrefs.GetInt("QualityIndex", -1);

        if (QUALITY_INDEX == -1)
        {
            QUALITY_INDEX = QualitySettings.GetQualityLevel();
            Invoke("CheckFrameRate", waitTime);
            qualityUIText.text = QUALITY_INDEX.ToString();
        }
        else
        {
            UpdateSettings();
            qualityUIText.text = QUALITY_INDEX.ToString();
        }
    }

    void CheckFrameRate()
    {
        if (FPSCounter.Instance.FPS < MIN_FPS)
        {
            QUALITY_INDEX--;
            // If the index drops below 0, checking stops and that value is saved. A saved -1 reads
            // back as no saved value, so calibration runs again at the next launch.
            if (QUALITY_INDEX >= 0)
            {
                UpdateSettings();
                Invoke("CheckFrameRate", waitTime);
                Debug.Log("Quality Index Decreased to :" + QUALITY_INDEX);
                qualityUIText.text = QUALITY_INDEX.ToString();
            }
            else
            {
                StartCoroutine(DataManager.Instance.SaveQualityIndex(QUALITY_INDEX));
                AnalyticsManager.Instance.DeviceQuality(QUALITY_INDEX);
            }
        }
        else
        {
            StartCoroutine(DataManager.Instance.SaveQualityIndex(QUALITY_INDEX));
            Debug.Log("Saved Quality Index:" + QUALITY_INDEX);

            AnalyticsManager.Instance.DeviceQuality(QUALITY_INDEX);

            DataManager.Instance.SavePlayerData(new Dictionary<string, string> { { "quality_index", QUALITY_INDEX.ToString() } });
        }
    }

    void UpdateSettings()
    {
        QualitySettings.SetQualityLevel(QUALITY_INDEX);
        // Levels 0 to 2 turn off shadows on the lights found at that moment, stop gem animation
        // and target 30 FPS. Level 3 lowers shadow resolution at 60 FPS, level 4 targets 60, and
        // any other level keeps the current TARGET_FPS.
        switch (QUALITY_INDEX)
        {
            case 4:
                TARGET_FPS = 60;
                break;
            case 3:
                QualitySettings.shadowResolution = ShadowResolution.Low;
                TARGET_FPS = 60;
                break;
            case 2:
                QualitySettings.shadowResolution = ShadowResolution.Low;
                HideShadows();
                GEM_ANIMATION = false;
                TARGET_FPS = 30;
                break;
            case 1:
                QualitySettings.shadowResolution = ShadowResolution.Low;
                HideShadows();
                GEM_ANIMATION = false;
                TARGET_FPS = 30;
                break;
            case 0:
                QualitySettings.shadowResolution = ShadowResolution.Low;
                HideShadows();
                GEM_ANIMATION = false;
                TARGET_FPS = 30;
                break;
            default:
                break;
        }

        Application.targetFrameRate = TARGET_FPS;
    }

    /// <summary>
    /// Lowers the level by one and applies it, without an FPS check or saving.
    /// </summary>
    public void ReduceQuality()
    {
        QUALITY_INDEX--;
        qualityUIText.text = QUALITY_INDEX.ToString();
        UpdateSettings();
    }

    void HideShadows()
    {
        foreach (Light n in FindObjectsOfType<Light>())
        {
            n.shadows = LightShadows.None;
        }
    }
}
