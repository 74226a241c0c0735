/*
 * A panel for spending upgrade points. Each level-up shows it and adds a point stored in
 * PlayerPrefs, OnAddPoints spends one, and the Characteristic values are copied into the main
 * Player's add fields. Exclusive tanks neither spend points nor take values through OnChange.
 */
using UnityEngine;

public class PerformancePanel : MonoBehaviour {

    public Game game;
    public Characteristic regenHealth;
    public Characteristic maxHealth;
    public Characteristic gunDamage;
    public Characteristic reload;
    public Characteristic bodyDamage;
    public GameObject goPanel;

    public int HavePoints
    {
        get
        {
            return PlayerPrefs.GetInt("HavePoints", 0);
        }

        set
        {
            // Every write saves PlayerPrefs at once, so the count is kept even if the game closes
            // before another save.
            PlayerPrefs.SetInt("HavePoints", value);
            PlayerPrefs.Save();

        }
        
    }

    private void Start()
    {
        AchievementsManager.OnLevelUp += OnLevelUp;
        goPanel.SetActive(false);
    }

    private void OnDestroy()
    {
        AchievementsManager.OnLevelUp -= OnLevelUp;
    }

    private void OnLevelUp(int level)
    {
        // Once the panel object has been destroyed, the event is skipped entirely and no point is
        // added.
        if (goPanel)
        {
            goPanel.SetActive(true);
            HavePoints = HavePoints + 1;
        }
    }

    public void OnChange()
    {
        Player mainPlayer = game.GetMainPlayer();
        if (!mainPlayer.isExclusive)
        {
            mainPlayer.addRegenHealth = regenHealth.Value;
            mainPlayer.addMaxHealth = maxHealth.Value;
            mainPlayer.addSpeedReload = gunDamage.Value;
            mainPlayer.addDamageBody = reload.Value;
            mainPlayer.addBulletDamage = bodyDamage.Value;
        }
    }

    public void OnAddPoints()
    {
        Player mainPlayer = game.GetMainPlayer();
        if (!mainPlayer.isExclusive)
        {
            HavePoints = HavePoints - 1;
            // The panel hides when the count reaches zero; the count itself is not clamped at
            // zero.
            if (HavePoints <= 0)
            {
                goPanel.SetActive(false);
            }
        }
    }

    public void OnChangePlayer(Player newPlayer)
    {
        // Unlike OnChange, this applies to exclusive tanks too.
        newPlayer.addRegenHealth = regenHealth.Value;
        newPlayer.addMaxHealth = maxHealth.Value;
        newPlayer.addSpeedReload = gunDamage.Value;
        newPlayer.addDamageBody = reload.Value;
        newPlayer.addBulletDamage = bodyDamage.Value;
    }
}
