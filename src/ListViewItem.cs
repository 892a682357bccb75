using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row: rank, name, score, and a highlight for the player's own row.
/// </summary>
public class ListViewItem : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public GameObject highlight;

    public void UpdateContent(PlayerLeaderboardEntry entry)
    {
        rankText.text = (entry.Position + 1).ToString();
        nameText.text = entry.DisplayName;
    }

    public void ShowScore(PlayerLeaderboardEntry entry)
    {
        scoreText.text = entry.StatValue.ToString();
    }
}
