using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of a battle: OnEnd shows the end panel, and its replay button lets the game go on.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    public Game game;
    public GameObject panelEnd;
    public Text textEnd;

    // Raised by the replay button; Player.OnReplay listens.
    public event Action OnReplaySuccess;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows a won or lost battle, its kills and score, and the place in the top list; a place of
    /// -1 is none, as Player gives when the tank is lost: OnEnd(false, 0, 0, -1).
    /// </summary>
    public void OnEnd(bool isWin, int kills, int score, int place)
    {
        textEnd.text = string.Format("{0}\nKills: {1}\nScore: {2}\nPlace: {3}", isWin ? "Victory" : "Defeat",
            kills, score, place < 0 ? "-" : place.ToString());
        panelEnd.SetActive(true);
    }

    // The replay button's onClick.
    public void OnClick_Replay()
    {
        panelEnd.SetActive(false);
        game.isGameOver = false;
        if (OnReplaySuccess != null)
            OnReplaySuccess();
    }
}
