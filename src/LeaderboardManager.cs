/*
 * Runs the post-game leaderboard screen. It shows a loading view with a looping progress bar,
 * fetches the player's own entry and the top entries for three PlayFab statistics (all-time,
 * weekly and daily), and hands the chosen list and the player's entry to OnLeaderboardLoaded
 * subscribers. ShowLeaderboard is the entry point: it ends the game, switches to the loading view,
 * and either calls LoadLeaderboard or retries itself with Invoke while login is pending. The three
 * loaders run independently. The global loader first reconciles the local best distance with the
 * cloud value. The daily loader's success path shows the daily list and stops the bar, whether or
 * not the other two have finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.UI;

public class LeaderboardManager : Singleton<LeaderboardManager>
{
	public GameObject LeaderboardPanel;
	public GameObject LeaderboardPanelLoadingView;
	public GameObject LeaderboardPanelListView;
	public GameObject LoginViewPanel;
	public GameObject SetUsernamePanel;
	public GameObject SetUsernamePanelCanelButton;
	public GameObject UpdateUsernamePanel;
	public InputField UsernameField;
	public GameObject LeaderboardTopDataHolder;
	public GameObject LeaderboardTopDataHolder_Alternative;
	public Button LeaderboardRetryButton;
	/// <summary>
	/// Selects which panels UpdateView shows; Start sets it to LeaderboardView.
	/// </summary>
	public LeaderboardState state;
	/// <summary>
	/// Top lists filled by each loader's second request; they stay null until that request
	/// succeeds.
	/// </summary>
	List<PlayerLeaderboardEntry> globalLeaderboard;
	List<PlayerLeaderboardEntry> weeklyLeaderboard;
	List<PlayerLeaderboardEntry> dailyLeaderboard;
	/// <summary>
	/// The player's own entry per statistic, first from the around-player request, then replaced by
	/// the matching top-list entry when the player is in it.
	/// </summary>
	[HideInInspector]
	public PlayerLeaderboardEntry globalLeaderboardPosition;
	[HideInInspector]
	public PlayerLeaderboardEntry weeklyLeaderboardPosition;
	[HideInInspector]
	public PlayerLeaderboardEntry dailyLeaderboardPosition;
	[HideInInspector]
	public CountryCode playerCountryCode;
	public ProgressBarView ProgressBar;
	public GameObject MasterPayerTop;
	public GameObject MasterPayerBottom;
	[SerializeField]
	public int LeaderboardCount;
	public bool activeLeaderboard;
	/// <summary>
	/// Each previous rank is the PlayerPrefs value read just before the new rank is stored, or -1
	/// when none was stored.
	/// </summary>
	public int previousGlobalRank;
	public int previousWeekleyRank;
	public int previousDailyRank;
	public GameObject GlobalLeaderboardButton;
	public GameObject GlobalLeaderboardActiveButton;
	public GameObject WeeklyLeaderboardButton;
	public GameObject WeeklyLeaderboardActiveButton;
	public GameObject DailyLeaderboardButton;
	public GameObject DailyLeaderboardActiveButton;
	public LeaderboardType type;
	/// <summary>
	/// Holds only the first LoadingBar run; the runs it restarts are not stored here.
	/// </summary>
	Coroutine loadingBarCoroutine;
	/// <summary>
	/// Set only when ShowNameChangeView opens the name panel, so a skip is accepted once per
	/// opening.
	/// </summary>
	bool skipUsernameAllowedFlag;
	/// <summary>
	/// Subscribers receive a list and the player's entry; an empty list with a null entry clears
	/// their view.
	/// </summary>
	public delegate void LeaderboardLoaded(List<PlayerLeaderboardEntry> models, PlayerLeaderboardEntry position);
	public event LeaderboardLoaded OnLeaderboardLoaded;

	void Start()
	{
		state = LeaderboardState.LeaderboardView;
	}

	/// <summary>
	/// Only LeaderboardView shows the leaderboard panel, and only NewUserNameView shows the name
	/// panel; LoginView and UpdateUserNameView hide both.
	/// </summary>
	public void UpdateView()
	{
		Debug.Log("Update Leaderboard View");
		switch (state)
		{
			case LeaderboardState.LoginView:
				LeaderboardPanel.SetActive(false);
				SetUsernamePanel.SetActive(false);
				break;
			case LeaderboardState.NewUserNameView:
				LeaderboardPanel.SetActive(false);
				SetUsernamePanel.SetActive(true);
				break;
			case LeaderboardState.UpdateUserNameView:
				LeaderboardPanel.SetActive(false);
				SetUsernamePanel.SetActive(false);
				break;
			case LeaderboardState.LeaderboardView:
				LeaderboardPanel.SetActive(true);
				SetUsernamePanel.SetActive(false);
				break;
		}
	}
	/// <summary>
	/// Opens the name panel without checking the stored skip; config decides whether the cancel
	/// button appears.
	/// </summary>
	public void ShowNameChangeViewForce()
	{
        Debug.Log("Ask for displayname Panel: ");
        SetUsernamePanel.SetActive(true);
        SetUsernamePanelCanelButton.SetActive(DynamicData.Config.ui_displayname_cancel);     
     
	}
	/// <summary>
	/// Acts only after ShowNameChangeView opened the panel. The skip is recorded once: PlayerPrefs
	/// returns -1 when "SkipUserName" was never set. The flag is cleared either way, so repeated
	/// taps do nothing.
	/// </summary>
	public void SkipUsernameSave()
	{
		if(skipUsernameAllowedFlag){
			if(PlayerPrefs.GetInt("SkipUserName", -1) == -1)
			{
				PlayerPrefs.SetInt("SkipUserName",1);
				var dict = new Dictionary<string, string>();
				dict.Add("skip_username","true");
				DataManager.Instance.SavePlayerData(dict);
                if (DynamicData.Config.ui_displayname_showtoast)
                {
                    NotificationManager.Instance.ShowToastOnUiThread(DynamicData.Config.ui_displayname_toastmessage);
                }
                LeaderboardManager.Instance.state = LeaderboardState.LeaderboardView;
				LeaderboardManager.Instance.UpdateView();
			}
			skipUsernameAllowedFlag = false;
		}
	}
	/// <summary>
	/// Returns true only when the auth service asks for a name and the player has never skipped.
	/// That is the only path that arms the skip flag. A player who skipped before just gets the
	/// toast and false.
	/// </summary>
	public bool ShowNameChangeView()
	{
		skipUsernameAllowedFlag = false;
		if(PlayFabAuthService.Instance.askForUserName){
			if(PlayerPrefs.GetInt("SkipUserName", -1) == -1)
			{
				ShowNameChangeViewForce();
				skipUsernameAllowedFlag = true;
				return true;
			}
			else
			{
				NotificationManager.Instance.ShowToastOnUiThread(DynamicData.Config.ui_displayname_toastmessage);
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Switches to the loading view and clears the highlighted user cell. It disables all three
	/// tabs, which each loader re-enables on success, then starts the looping bar.
	/// </summary>
	public void LoadingView()
	{
		LeaderboardPanelLoadingView.SetActive(true);
		LeaderboardPanelListView.SetActive(false);
		UpdateMasterPlayerData();
		LeaderboardDataController.Instance.activeUserCellView = null;
		LeaderboardDataController.Instance.activeUserCellData = null;
		ResetLeaderboardTabs(true);

		LeaderboardTopDataHolder.SetActive(true);
		LeaderboardTopDataHolder_Alternative.SetActive(false);
		LeaderboardRetryButton.GetComponentInChildren<Text>().text = "Retry";


		ProgressBar.UpdateLabel("Saving Score...");
		ProgressBar.UpdateProgress(0);
		loadingBarCoroutine = StartCoroutine(LoadingBar());
	}
	/// <summary>
	/// Shows the plain tab buttons and hides their active variants and both master rows. With
	/// disable=false it does not re-enable buttons; only the loaders do that.
	/// </summary>
	void ResetLeaderboardTabs(bool disable=false)
	{		
		GlobalLeaderboardButton.SetActive(true);
		if(disable)
		{
			GlobalLeaderboardButton.GetComponent<Button>().enabled = false;
			GlobalLeaderboardButton.GetComponent<Button>().interactable = false;
		}
		GlobalLeaderboardActiveButton.SetActive(false);
		WeeklyLeaderboardButton.SetActive(true);
		if(disable)
		{
			WeeklyLeaderboardButton.GetComponent<Button>().enabled = false;
			WeeklyLeaderboardButton.GetComponent<Button>().interactable = false;
		}
		WeeklyLeaderboardActiveButton.SetActive(false);
		DailyLeaderboardButton.SetActive(true);
		if(disable)
		{
			DailyLeaderboardButton.GetComponent<Button>().enabled = false;
			DailyLeaderboardButton.GetComponent<Button>().interactable = false;
		}
		DailyLeaderboardActiveButton.SetActive(false);
		MasterPayerTop.SetActive(false);
		MasterPayerBottom.SetActive(false);
	}

	public void LoggingInMessage()
	{
		ProgressBar.UpdateLabel("Logging in..");
		ProgressBar.UpdateProgress(0);
	}

	/// <summary>
	/// Animates from 0 to 1, and on completion resets to 0 and starts a fresh copy of itself, so
	/// the bar keeps looping.
	/// </summary>
	IEnumerator LoadingBar()
	{
		ProgressBar.AnimateProgress(0, 1f, ()=> {
			ProgressBar.UpdateProgress(0f); StartCoroutine(LoadingBar());
		});
		yield return null;
	}

	/// <summary>
	/// show picks the top or bottom row, and show=false hides both. Data, when given, fills both
	/// rows whether they are visible or not, so defaults hide the rows but keep their last content.
	/// </summary>
	public void UpdateMasterPlayerData(bool show = false,PlayerLeaderboardEntry data=null,bool top=false)
	{
		if(show)
		{
			if(top)
			{
				MasterPayerTop.SetActive(true);
			}
			else
			{
				MasterPayerBottom.SetActive(true);
			}
		}
		else
		{
			MasterPayerTop.SetActive(false);
			MasterPayerBottom.SetActive(false);
		}

		if(data !=null)
		{
				MasterPayerTop.GetComponent<ListViewItem>().UpdateContent(data);
				MasterPayerTop.GetComponent<ListViewItem>().ShowScore(data);
				MasterPayerBottom.GetComponent<ListViewItem>().UpdateContent(data);
				MasterPayerBottom.GetComponent<ListViewItem>().ShowScore(data);
		}
	}
	/// <summary>
	/// Reloads by method name after delay seconds. The analytics event is skipped only when delay
	/// is exactly 2.5.
	/// </summary>
	public void DelayedLoadLeader(float delay=0f)
	{
		ProgressBar.UpdateLabel("Loading Leaderboard...");
		Debug.Log("Waiting for sync. Reloading in "+delay+" seconds");
		if(delay!=2.5f){
           AnalyticsManager.Instance.Custom("Waiting for sync: " + delay);
		}
		Invoke("LoadLeaderboard",delay);
	}
	/// <summary>
	/// Clears the stored positions, then fires three independent request chains whose responses can
	/// arrive in any order.
	/// </summary>
	public void LoadLeaderboard()
	{
		previousGlobalRank = 0;
		previousWeekleyRank = 0;
		weeklyLeaderboardPosition = null;
		globalLeaderboardPosition = null;
		// Clears any listener's current list before the three loads start.
		OnLeaderboardLoaded?.Invoke(new List<PlayerLeaderboardEntry>(),null);
		LoadGlobalLeaderboard();
		LoadWeeklyLeaderboard();
		LoadDailyLeaderboard();
	}
    void LoadGlobalLeaderboard()
    {
        // The first request fetches one entry, the player's own, to get their stored stat and
        // rank.
        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
		{
			MaxResultsCount = 1,
			StatisticName  = "distance",
            ProfileConstraints = new PlayerProfileViewConstraints
            {
                ShowLocations = true,
                ShowDisplayName = true
            }
		}, result =>{
			
			// Reconciles cloud and local best distance unless the local value is 0. Cloud 1500
			// with local 1200: local becomes 1500, is saved, the score UI refreshes, and this
			// loader reruns, now matching. Cloud 1000 with local 1200: 1200 is sent to the cloud
			// and the method returns. The global list is then not loaded, its tab stays disabled
			// and the bar keeps running.
			if(DataManager.Instance.maxDistance != 0 && result.Leaderboard[0].StatValue != DataManager.Instance.maxDistance)
			{
				Log.d($"Leaderboard data sync failed. Retrying.. {result.Leaderboard[0].StatValue} and {DataManager.Instance.maxDistance} ");
				if(result.Leaderboard[0].StatValue > DataManager.Instance.maxDistance)
				{
					Debug.Log("Updating Local Value");
					DataManager.Instance.maxDistance = result.Leaderboard[0].StatValue;
					ObscuredPrefs.SetInt("MaxDistance", DataManager.Instance.maxDistance);
					ObscuredPrefs.Save();
					GameManager.Instance.UpdateGameScoreUI();
					LoadGlobalLeaderboard();
				}
				else if(result.Leaderboard[0].StatValue < DataManager.Instance.maxDistance)
				{
					Debug.Log("Updating Cloud Value to: " + DataManager.Instance.maxDistance);
					DataManager.Instance.SaveDataToPlayFab(DataManager.Instance.maxDistance);
				}
				return;
			}
			else
			{
				// Stops the loading-bar coroutines as soon as the values match, although the
				// top-list request is still pending.
				StopAllCoroutines();
			}
			
			globalLeaderboardPosition = result.Leaderboard[0];
			// A profile without a location or country code keeps the previous value. All three
			// loaders write this field, so the last response to arrive sets it.
			playerCountryCode = result.Leaderboard[0].Profile.Locations?.FirstOrDefault()?.CountryCode ?? playerCountryCode;
         // The old rank is read before being overwrited: a stored 12 and a new position of 9 leave
         // previousGlobalRank at 12 and the pref at 9.
         previousGlobalRank =  PlayerPrefs.GetInt("GlobalRank",-1);
		  PlayerPrefs.SetInt("GlobalRank",globalLeaderboardPosition.Position);
		PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest(){
                        MaxResultsCount = LeaderboardCount,
                        StatisticName = "distance",
                        StartPosition = 0,
				ProfileConstraints = new PlayerProfileViewConstraints
				{
					ShowLocations = true,
					ShowDisplayName = true
				}
                    },
					result_all => {
                        Log.i("Global Leaderboard Downloaded");
						globalLeaderboard = result_all.Leaderboard;

						// If the player is within the top LeaderboardCount, their top-list entry
						// replaces the around-player one and its position is stored. Otherwise the
						// earlier entry stays.
						foreach (PlayerLeaderboardEntry item in globalLeaderboard)
						{
							if(item.PlayFabId == globalLeaderboardPosition.PlayFabId)
							{
								globalLeaderboardPosition = item;
								PlayerPrefs.SetInt("GlobalRank",item.Position);
								break;
							}
						}

						// Only sets the state; UpdateView is not called here.
						state = LeaderboardState.LeaderboardView;
						GlobalLeaderboardButton.GetComponent<Button>().enabled = true;
						GlobalLeaderboardButton.GetComponent<Button>().interactable = true;
					},
                        error => {
							Log.e("Failed to load overall leaderboard : "+error.ErrorMessage);
							LeaderboardManager.Instance.ShowLoadingError("Failed to load leaderboard!.. Please try again");
                        }); 
        },
        error => {
			// A failed position request stops the bar before the error text is shown.
			StopAllCoroutines();
        	Log.e("Failed to load leaderboard Position: "+error.ErrorMessage);
			LeaderboardManager.Instance.ShowLoadingError("Failed to load leaderboard!.. Please try again");
        });
    }	

    void LoadWeeklyLeaderboard()
    {
       PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
		{
			MaxResultsCount = 1,
			StatisticName  = "distance_weekly",
			ProfileConstraints = new PlayerProfileViewConstraints
			{
				ShowLocations = true,
				ShowDisplayName = true
			}
		}, result =>{
			// Unlike the global loader, this one neither reconciles the stat nor stops coroutines.
			weeklyLeaderboardPosition = result.Leaderboard[0];
			playerCountryCode = result.Leaderboard[0].Profile.Locations?.FirstOrDefault()?.CountryCode ?? playerCountryCode;
			previousWeekleyRank = PlayerPrefs.GetInt("WeeklyRank",-1);
			PlayerPrefs.SetInt("WeeklyRank",weeklyLeaderboardPosition.Position);
		PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest(){
					MaxResultsCount = LeaderboardCount,
					StatisticName = "distance_weekly",
					StartPosition = 0,
					ProfileConstraints = new PlayerProfileViewConstraints
					{
						ShowLocations = true,
						ShowDisplayName = true
					}
				},
					result_all => {
						weeklyLeaderboard = result_all.Leaderboard;
						foreach (PlayerLeaderboardEntry item in weeklyLeaderboard)
						{
							if(item.PlayFabId == weeklyLeaderboardPosition.PlayFabId)
							{
								weeklyLeaderboardPosition = item;
								PlayerPrefs.SetInt("WeeklyRank",item.Position);
								break;
							}
						}

						Log.i("Weekly Leaderboard Downloaded");
						WeeklyLeaderboardButton.GetComponent<Button>().enabled = true;
						WeeklyLeaderboardButton.GetComponent<Button>().interactable = true;
					},
                        error => {
							Log.e("Failed to load weekly leaderboard : "+error.ErrorMessage);
							LeaderboardManager.Instance.ShowLoadingError("Failed to load leaderboard!.. Please try again");
                        }); 
        },
        error => {
        	Log.e("Failed to load leaderboard Position: "+error.ErrorMessage);
			LeaderboardManager.Instance.ShowLoadingError("Failed to load leaderboard!.. Please try again");
        });   
    }	
    void LoadDailyLeaderboard()
    {
       PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
		{
			MaxResultsCount = 1,
			StatisticName  = "distance_daily",
			ProfileConstraints = new PlayerProfileViewConstraints
			{
				ShowLocations = true,
				ShowDisplayName = true
			}
		}, result =>{
			dailyLeaderboardPosition = result.Leaderboard[0];
			playerCountryCode = result.Leaderboard[0].Profile.Locations?.FirstOrDefault()?.CountryCode ?? playerCountryCode;
			previousDailyRank = PlayerPrefs.GetInt("DailyRank",-1);
			PlayerPrefs.SetInt("DailyRank",dailyLeaderboardPosition.Position);
		PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest(){
					MaxResultsCount = LeaderboardCount,
					StatisticName = "distance_daily",
					StartPosition = 0,
					ProfileConstraints = new PlayerProfileViewConstraints
					{
						ShowLocations = true,
						ShowDisplayName = true
					}
				},
					result_all => {
						dailyLeaderboard = result_all.Leaderboard;
						 Log.i("Daily Leaderboard Downloaded");
						foreach (PlayerLeaderboardEntry item in dailyLeaderboard)
						{
							if(item.PlayFabId == dailyLeaderboardPosition.PlayFabId)
							{
								dailyLeaderboardPosition = item;
								PlayerPrefs.SetInt("DailyRank",item.Position);
								break;
							}
						}
						// The daily success path closes the sequence: it requests the server rank
						// update, shows the daily tab, and stops the bar, even if the global or
						// weekly loads are still pending or failed.
						DailyLeaderboardButton.GetComponent<Button>().enabled = true;
						DailyLeaderboardButton.GetComponent<Button>().interactable = true;
						AnalyticsManager.Instance.Custom("leaderboard_sync_complete");
					    UpdateRank();
					    ShowDailyLeaderboard();
					    StopAllCoroutines();
					},
                        error => {
							Log.e("Failed to load daily leaderboard : "+error.ErrorMessage);
							LeaderboardManager.Instance.ShowLoadingError("Failed to load leaderboard!.. Please try again");
                        }); 
        },
        error => {
        	Log.e("Failed to load leaderboard Position: "+error.ErrorMessage);
			LeaderboardManager.Instance.ShowLoadingError("Failed to load leaderboard!.. Please try again");
        });
    }

    /// <summary>
    /// Calls the live "UpdateRank" cloud script with mode=true; both result and error are ignored.
    /// </summary>
    public void UpdateRank()
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = "UpdateRank",//The name of the cloud script that we want to call
            FunctionParameter = new Dictionary<string, object>
            {
                {"mode",true}
            },
            RevisionSelection = CloudScriptRevisionOption.Live,
            GeneratePlayStreamEvent = true
        },
        result =>{
        },
        error =>{
        });
    }

	public void ShowGlobalLeaderboard()
	{
		// Shows the list only while the game is over or about to be. Otherwise it just logs.
		if(GameManager.Instance.gameState == GameManager.GameState.over || GameManager.Instance.gameState == GameManager.GameState.preGameOver)
		{	
			// Clears the view before listing.
			OnLeaderboardLoaded?.Invoke(new List<PlayerLeaderboardEntry>(),null);
			AnalyticsManager.Instance.Custom("show_overall_leaderboard");
			ResetLeaderboardTabs();
			GlobalLeaderboardActiveButton.SetActive(true);
			GlobalLeaderboardButton.SetActive(false);
			LeaderboardPanelListView.SetActive(true);
			LeaderboardPanelLoadingView.SetActive(false);
			type = LeaderboardType.Global;

			LeaderboardDataController.Instance.activeUserCellView = null;
			LeaderboardDataController.Instance.activeUserCellData = null;

			if(OnLeaderboardLoaded !=null)
			{
				OnLeaderboardLoaded(globalLeaderboard,globalLeaderboardPosition);
			}
			else
			{
				Log.i(">>> Event callback is null");
			}
			
		}
		else
		{
			Log.w("Leaderboard is hidden | ShowGlobalLeaderboard");
		}
		
	}

	public void ShowWeeklyLeaderboard()
	{
		if(GameManager.Instance.gameState == GameManager.GameState.over || GameManager.Instance.gameState == GameManager.GameState.preGameOver)
		{	
			OnLeaderboardLoaded?.Invoke(new List<PlayerLeaderboardEntry>(),null);
			AnalyticsManager.Instance.Custom("show_weekly_leaderboard");
			ResetLeaderboardTabs();
			WeeklyLeaderboardActiveButton.SetActive(true);
			WeeklyLeaderboardButton.SetActive(false);
			LeaderboardPanelListView.SetActive(true);
			LeaderboardPanelLoadingView.SetActive(false);
			type = LeaderboardType.Weekly;

			LeaderboardDataController.Instance.activeUserCellView = null;
			LeaderboardDataController.Instance.activeUserCellData = null;

			// With no subscribers nothing is drawn; only a log line records it.
			if(OnLeaderboardLoaded !=null)
			{
				OnLeaderboardLoaded(weeklyLeaderboard,weeklyLeaderboardPosition);
			}
			else
			{
				Log.i(">>> Event callback is null");
			}
			
		}
		else
		{
			Log.w("Leaderboard is hidden | ShowWeeklyLeaderboard");
		}
	}
	public void ShowDailyLeaderboard()
	{
		// This is also the path the daily loader uses to open the list after loading.
		if(GameManager.Instance.gameState == GameManager.GameState.over || GameManager.Instance.gameState == GameManager.GameState.preGameOver)
		{	
			OnLeaderboardLoaded?.Invoke(new List<PlayerLeaderboardEntry>(),null);
			AnalyticsManager.Instance.Custom("show_daily_leaderboard");
			ResetLeaderboardTabs();
			DailyLeaderboardActiveButton.SetActive(true);
			DailyLeaderboardButton.SetActive(false);
			LeaderboardPanelListView.SetActive(true);
			LeaderboardPanelLoadingView.SetActive(false);
			type = LeaderboardType.Daily;

			LeaderboardDataController.Instance.activeUserCellView = null;
			LeaderboardDataController.Instance.activeUserCellData = null;

			if(OnLeaderboardLoaded !=null)
			{
				OnLeaderboardLoaded(dailyLeaderboard,dailyLeaderboardPosition);
			}
			else
			{
				Log.i(">>> Event callback is null");
			}
			
		}
		else
		{
			Log.w("Leaderboard is hidden | ShowDailyLeaderboard");
		}
	}

	/// <summary>
	/// Any of the six loader error callbacks lands here. A later success from another loader can
	/// still enable its tab.
	/// </summary>
	public void ShowLoadingError(string error)
	{
		StopAllCoroutines();
		ProgressBar.UpdateProgress(0);
		ProgressBar.UpdateLabel(error);
	}
	/// <summary>
	/// gameOver runs first, on every retry as well, before the Show* game-state gate is reached by
	/// the daily loader.
	/// </summary>
	public void ShowLeaderboard()
	{
		GameManager.Instance.gameOver();
		Debug.Log("Show leaderboard Pressed");

			// LoadingView sets the top holder and a "Retry" label; the next lines then override
			// them with the alternative holder and "Close". That order matters.
			LeaderboardPanel.SetActive(true);
			
			 LoadingView();


			LeaderboardTopDataHolder.SetActive(false);
			LeaderboardTopDataHolder_Alternative.SetActive(true);
			LeaderboardRetryButton.GetComponentInChildren<Text>().text = "Close";

		



		// Offline ends with an error and no retry. While login is pending it retries after 3
		// seconds with a logging-in label. Otherwise it starts a silent login and retries after 2
		// seconds.
		if(AnalyticsManager.Instance.IsConnectedToInternet())
		{
			if(PlayFabClientAPI.IsClientLoggedIn())
			{	
             AnalyticsManager.Instance.Custom("load_leaderboard_home");
				LoadLeaderboard();
			}
			else{
				
				if(PlayFabAuthService.Instance.isWaitingForLogin )
				{
					Log.e(">>> Player is logging in!. Retrying in 2 Seconds");
					Invoke("ShowLeaderboard",3.0f);
					LoggingInMessage();
				}
				else
				{
					Log.e("!!!!! Player is not logged in!. Retrying in 2 Seconds");
					PlayFabAuthService.Instance.Authenticate(Authtypes.Silent);
					Invoke("ShowLeaderboard",2.0f);
				}
				
			}
			
		}
		else
		{
			ShowLoadingError("Internet connection is required to load leaderboard!");
		}
	    
	    
	}
}
