using UnityEngine;
using Multiplayer;

/// <summary>
/// The battle, on the object "Core": puts the player's tank model in place at the start, and
/// swaps a non-exclusive tank for the model of a new level.
/// </summary>
public class Game : MonoBehaviour
{
    // Set by MyGameControl for the chosen character.
    public ManagerMainPlayer managerMainPlayer;
    public Transform trManagerBots;

    public PerformancePanel performancePanel;

    // Set by Player.GameOver, cleared by GameMenu's replay.
    public bool isGameOver;

    private GameObject m_model;
    private int m_indexModel;

    /// <summary>
    /// The saved exclusive tank if there is one, else the model of the current level, counted as
    /// GetModelFromCurrentLevel counts it; it stands where the manager's object stands.
    /// </summary>
    private void Start()
    {
        managerMainPlayer.AllHide();
        int indexTank;
        if (managerMainPlayer.IsShowBuyTank(out indexTank))
        {
            m_model = managerMainPlayer.GetModelByIndexExclusiveTank(indexTank, Users.NickNameRealUser, managerMainPlayer.transform);
        }
        else
        {
            int level = AchievementsManager.CurrentLvl + 1;
            m_indexModel = managerMainPlayer.GetIndexModel(level);
            m_model = managerMainPlayer.GetModel(level, Users.NickNameRealUser, managerMainPlayer.transform);
        }
        // The rows' upgrades before the model is enabled, so it starts at its full health.
        performancePanel.OnChange();
        m_model.SetActive(true);
        AchievementsManager.OnLevelUp += OnLevelUp;
    }

    private void OnDestroy()
    {
        AchievementsManager.OnLevelUp -= OnLevelUp;
    }

    /// <summary>
    /// The new model takes the old one's place and its upgrades before it is enabled, so it
    /// starts at its full health.
    /// </summary>
    private void OnLevelUp(int lvl)
    {
        int level = AchievementsManager.CurrentLvl + 1;
        int indexModel = managerMainPlayer.GetIndexModel(level);
        if (GetMainPlayer().isExclusive || indexModel == m_indexModel)
            return;

        GameObject oldModel = m_model;
        m_indexModel = indexModel;
        m_model = managerMainPlayer.GetModel(level, Users.NickNameRealUser, oldModel.transform);
        oldModel.SetActive(false);
        performancePanel.OnChangePlayer(GetMainPlayer());
        m_model.SetActive(true);
    }

    public Player GetMainPlayer()
    {
        return m_model.GetComponent<Player>();
    }
}
