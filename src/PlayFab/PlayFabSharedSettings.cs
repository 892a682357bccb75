using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// Static container for universal constants that should be defined prior to the instantiation of a SDK instance.
    /// </summary>
    public class PlayFabSharedSettings : ScriptableObject
    {
        /// <summary>
        /// Serialized asset values. The class does no validation itself.
        /// </summary>
        public string TitleId;
        public string ProductionEnvironmentUrl = ""; // If configured, overrides titleId (Example: "50C3A.playfabapi.com")
        public WebRequestType RequestType; // Applies to calls from all SDKs
        public int RequestTimeout = 2000; // Timeout for web requests
        public bool RequestKeepAlive = true;
        public bool CompressApiData = true;

        // Values below apply only to C# SDK
        public PlayFabLogLevel LogLevel = PlayFabLogLevel.Warning | PlayFabLogLevel.Error;
        public string LoggerHost = "";
        public int LoggerPort;
        public int LogCapLimit = 30;
        public bool EnableRealTimeLogging;
    }
}
