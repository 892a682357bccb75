/*
 * Sends named analytics events, one of them with the device quality index as a parameter, and
 * answers whether any network is reachable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    public void Custom(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }

    public void TapToPlay()
    {
        Custom("tap_to_play");
    }

    public void DeviceQuality(int qualityIndex)
    {
        Analytics.CustomEvent("device_quality", new Dictionary<string, object> { { "quality_index", qualityIndex } });
    }

    public bool IsConnectedToInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
