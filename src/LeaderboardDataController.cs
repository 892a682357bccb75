using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Fills the leaderboard rows from each list that LeaderboardManager shows, marks the player's
/// row, and pins the player below the list when they are not in it.
/// </summary>
public class LeaderboardDataController : Singleton<LeaderboardDataController>
{
    public List<ListViewItem> rows;
    public ListViewItem activeUserCellView;
    public PlayerLeaderboardEntry activeUserCellData;

    void Start()
    {
        LeaderboardManager.Instance.OnLeaderboardLoaded += LeaderboardLoaded;
    }

    void LeaderboardLoaded(List<PlayerLeaderboardEntry> models, PlayerLeaderboardEntry position)
    {
        for (int i = 0; i < rows.Count; i++)
        {
            bool used = models != null && i < models.Count;
            rows[i].gameObject.SetActive(used);
            if (used)
            {
                rows[i].UpdateContent(models[i]);
                rows[i].ShowScore(models[i]);
                bool mine = position != null && models[i].PlayFabId == position.PlayFabId;
                rows[i].highlight.SetActive(mine);
                if (mine)
                {
                    activeUserCellView = rows[i];
                    activeUserCellData = models[i];
                }
            }
        }
        if (position != null && activeUserCellView == null)
        {
            LeaderboardManager.Instance.UpdateMasterPlayerData(true, position);
        }
    }
}
