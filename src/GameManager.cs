using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the game state (menu, run, fall, over), raises OnTap for each touch and starts or ends a
/// run.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public enum GameState { menu, game, preGameOver, over }

    public GameState gameState = GameState.menu;
    public event Action OnTap;
    public PlayerController player;
    public Text bestScoreText;

    void Start()
    {
        UpdateGameScoreUI();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && OnTap != null)
        {
            OnTap();
        }
    }

    public bool inGame()
    {
        return gameState == GameState.game;
    }

    public bool inMenu()
    {
        return gameState == GameState.menu;
    }

    public void playGame()
    {
        gameState = GameState.game;
        DataManager.Instance.ResetRun();
        player.Reset();
        MaterialManager.Instance.Reset();
    }

    /// <summary>
    /// Runs on the falling ball, which is deactivated below y -10, so the work is done before the
    /// first wait.
    /// </summary>
    public IEnumerator preGameOver()
    {
        gameState = GameState.preGameOver;
        LeaderboardManager leaderboard = LeaderboardManager.Instance;
        leaderboard.LeaderboardPanel.SetActive(true);
        leaderboard.LoadingView();
        leaderboard.DelayedLoadLeader(2.5f);
        leaderboard.ShowNameChangeView();
        yield return null;
    }

    public void gameOver()
    {
        gameState = GameState.over;
        Time.timeScale = 1f;
    }

    public void UpdateGameScoreUI()
    {
        bestScoreText.text = DataManager.Instance.maxDistance.ToString();
    }
}
