using UnityEngine;

/// <summary>
/// The main menu's buttons that are not panel switches (those are in SortMM).
/// </summary>
public class MainMenu : MonoBehaviour
{
    public void ShopButton_OnClick()
    {
        ShopUI.Show();
    }

    public void LeaderboardButton_OnClick()
    {
        MultiplayerPanel.ShowLeaderboard();
    }
}
