// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels) and the title's server: an
// in-memory server (TitleServer) that keeps accounts by custom id, ranks statistics (the highest
// value sent is kept), stores user data and title data, and answers each call on a later frame.
// Its content (title data, other players) is read from stubs/playfab-title.json, copied beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum WebRequestType { UnityWebRequest, HttpWebRequest, CustomHttp }

    [Flags]
    public enum PlayFabLogLevel { None = 0, Debug = 1, Info = 2, Warning = 4, Error = 8, All = 15 }

    /// <summary>
    /// Carries only a message, unlike the SDK's PlayFabError, which also holds an error code and
    /// HTTP status.
    /// </summary>
    public class PlayFabError
    {
        public string ErrorMessage;
        public override string ToString() => ErrorMessage;
    }

    public static class TitleServer
    {
        public class Player
        {
            public string Id, CustomId, DisplayName;
            public CountryCode? Country;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        public static List<Player> Players { get; private set; }
        public static Dictionary<string, string> TitleData { get; private set; }
        static CountryCode? newPlayerCountry;

        static TitleServer() => Load();

        /// <summary>Reads the content file anew: its players and title data, no other account, nobody logged in.</summary>
        public static void Load(string path = null)
        {
            var content = JObject.Parse(File.ReadAllText(path ?? Path.Combine(AppContext.BaseDirectory, "stubs", "playfab-title.json")));
            newPlayerCountry = Country((string)content["newPlayerCountry"]);
            TitleData = ((JObject)content["titleData"]).Properties().ToDictionary(p => p.Name, p => p.Value.ToString());
            Players = content["players"].Select(p => new Player
            {
                DisplayName = (string)p["displayName"],
                Country = Country((string)p["country"]),
                Statistics = p["statistics"].ToObject<Dictionary<string, int>>()
            }).ToList();
            for (int i = 0; i < Players.Count; i++) Players[i].Id = "P" + (i + 1);
            PlayFabClientAPI.ForgetAllCredentials();
            PlayFabHttp.queue.Clear();
        }

        static CountryCode? Country(string code) => code == null ? (CountryCode?)null : Enum.Parse<CountryCode>(code);

        internal static Player Login(string customId, bool create)
        {
            var player = Players.FirstOrDefault(p => p.CustomId == customId);
            if (player == null && !create) throw new InvalidOperationException("User not found");
            if (player == null) Players.Add(player = new Player { Id = "P" + (Players.Count + 1), CustomId = customId, Country = newPlayerCountry });
            return player;
        }

        /// <summary>The players holding the statistic, best first; one who lacks it is added last with 0 when asked for.</summary>
        internal static List<PlayerLeaderboardEntry> Ranking(string statistic, PlayerProfileViewConstraints constraints, Player include = null) =>
            Players.Where(p => p.Statistics.ContainsKey(statistic) || p == include)
                .OrderByDescending(p => p.Statistics.GetValueOrDefault(statistic))
                .Select((p, i) => new PlayerLeaderboardEntry
                {
                    PlayFabId = p.Id, DisplayName = p.DisplayName, StatValue = p.Statistics.GetValueOrDefault(statistic), Position = i,
                    Profile = Profile(p, constraints)
                }).ToList();

        internal static PlayerProfileModel Profile(Player p, PlayerProfileViewConstraints c) => c == null ? null : new PlayerProfileModel
        {
            PlayerId = p.Id,
            DisplayName = c.ShowDisplayName ? p.DisplayName : null,
            Locations = c.ShowLocations ? new List<LocationModel> { new LocationModel { CountryCode = p.Country } } : null
        };
    }

    /// <summary>Delivers the answers of the calls made in one frame on the next.</summary>
    public class PlayFabHttp : MonoBehaviour
    {
        internal static readonly List<Action> queue = new List<Action>();
        static PlayFabHttp instance;

        internal static void Enqueue(Action answer)
        {
            if (instance == null) instance = new GameObject("PlayFabHttp").AddComponent<PlayFabHttp>();
            queue.Add(answer);
        }

        void Update()
        {
            var answers = queue.ToList();
            queue.Clear();
            foreach (var answer in answers) EngineLoop.Guard(() => { answer(); return 0; }, 0);
        }
    }

    public static class PlayFabClientAPI
    {
        static TitleServer.Player session;

        public static bool IsClientLoggedIn() => session != null;
        public static void ForgetAllCredentials() => session = null;

        static void Send<T>(Func<TitleServer.Player, T> handle, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool login = false)
        {
            PlayFabHttp.Enqueue(() =>
            {
                string error = null;
                T result = default;
                // In this stub, reachability alone decides whether a call fails, whereas the SDK
                // sends a real HTTP request to the service.
                if (Application.internetReachability == NetworkReachability.NotReachable) error = "Cannot resolve destination host";
                else if (!login && session == null) error = "Must be logged in to call this method";
                else
                {
                    try { result = handle(session); }
                    catch (InvalidOperationException e) { error = e.Message; }
                }
                if (error == null) resultCallback?.Invoke(result);
                else errorCallback?.Invoke(new PlayFabError { ErrorMessage = error });
            });
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(_ =>
            {
                int accounts = TitleServer.Players.Count;
                session = TitleServer.Login(request.CustomId, request.CreateAccount == true);
                return new LoginResult
                {
                    PlayFabId = session.Id, SessionTicket = Guid.NewGuid().ToString("N"), NewlyCreated = TitleServer.Players.Count > accounts,
                    InfoResultPayload = request.InfoRequestParameters?.GetPlayerProfile == true
                        ? new GetPlayerCombinedInfoResultPayload { PlayerProfile = TitleServer.Profile(session, new PlayerProfileViewConstraints { ShowDisplayName = true, ShowLocations = true }) }
                        : null
                };
            }, resultCallback, errorCallback, login: true);

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(player =>
            {
                foreach (var s in request.Statistics)
                    player.Statistics[s.StatisticName] = Math.Max(s.Value, player.Statistics.GetValueOrDefault(s.StatisticName, s.Value));
                return new UpdatePlayerStatisticsResult();
            }, resultCallback, errorCallback);

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(_ => new GetLeaderboardResult
            {
                Leaderboard = TitleServer.Ranking(request.StatisticName, request.ProfileConstraints).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList()
            }, resultCallback, errorCallback);

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(player =>
            {
                var ranking = TitleServer.Ranking(request.StatisticName, request.ProfileConstraints, player);
                int count = request.MaxResultsCount ?? 10, mine = ranking.FindIndex(e => e.PlayFabId == player.Id);
                int start = Math.Max(0, Math.Min(mine - (count - 1) / 2, ranking.Count - count));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = ranking.Skip(start).Take(count).ToList() };
            }, resultCallback, errorCallback);

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(player =>
            {
                foreach (var item in request.Data) player.Data[item.Key] = item.Value;
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(_ => new GetTitleDataResult
            {
                Data = TitleServer.TitleData.Where(d => request.Keys == null || request.Keys.Contains(d.Key)).ToDictionary(d => d.Key, d => d.Value)
            }, resultCallback, errorCallback);

        // The title's cloud scripts are not here: a call is written to the log and succeeds.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Send(player =>
            {
                Debug.Log("PlayFab: cloud script " + request.FunctionName + " called for " + player.Id);
                return new ExecuteCloudScriptResult { FunctionName = request.FunctionName };
            }, resultCallback, errorCallback);
    }
}

namespace PlayFab.ClientModels
{
    /// <summary>
    /// Seven codes, whereas the SDK's enum lists every ISO 3166 country; any other code in the
    /// content file makes Enum.Parse throw.
    /// </summary>
    public enum CountryCode { BR, DE, FR, GB, IN, JP, US }
    public enum CloudScriptRevisionOption { Live, Latest, Specific }

    public class LocationModel { public CountryCode? CountryCode; }
    public class PlayerProfileModel { public string PlayerId, DisplayName; public List<LocationModel> Locations; }
    public class PlayerProfileViewConstraints { public bool ShowDisplayName, ShowLocations; }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId, DisplayName;
        public int StatValue, Position;
        public PlayerProfileModel Profile;
    }

    /// <summary>
    /// Only GetPlayerProfile of the SDK's request flags, which also cover profile constraints, user
    /// data and statistics.
    /// </summary>
    public class GetPlayerCombinedInfoRequestParams { public bool GetPlayerProfile; }
    public class GetPlayerCombinedInfoResultPayload { public PlayerProfileModel PlayerProfile; }
    public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class LoginResult { public string PlayFabId, SessionTicket; public bool NewlyCreated; public GetPlayerCombinedInfoResultPayload InfoResultPayload; }

    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }

    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; public PlayerProfileViewConstraints ProfileConstraints; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerRequest { public string StatisticName; public int? MaxResultsCount; public PlayerProfileViewConstraints ProfileConstraints; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public CloudScriptRevisionOption? RevisionSelection;
        public bool? GeneratePlayStreamEvent;
    }
    /// <summary>
    /// Only the function name; the SDK's result also carries the function's return value, logs and
    /// error.
    /// </summary>
    public class ExecuteCloudScriptResult { public string FunctionName; }
}
