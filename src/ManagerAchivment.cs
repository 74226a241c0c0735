/*
 * A single scene-wide instance turns game events into achievement progress, XP and gold through
 * AchievementsManager. It also keeps total play time in PlayerPrefs across sessions. Other
 * components reach it through the static instance set in Awake.
 */
using UnityEngine;

public class ManagerAchivment : MonoBehaviour {

    public static ManagerAchivment instance;

    private float m_GameTime;
    private int m_CountHitElements;

    /// <summary>
    /// Each of these strings is the value passed as the first argument to
    /// AchievementsManager.AddProgress, so editing one in the Inspector changes which progress
    /// entry the matching event feeds.
    /// </summary>
    [Header("Танков подбито")]
    public string string_tank_brought = "*progress tanks are brought down";

    [Header("Подбито ресурсов")]
    public string string_Take_asset = "Take an asset *progress";

    [Header("Поднятие уровня танка")]
    public string string_Upgrade_tank = "Upgrade your tank up to *progress level";
  
    [Header("Куплен танк 1")]
    public string string_Buy_exclusive_tank1 = "Buy an exclusive tank 1";

    [Header("Куплен танк 2")]
    public string string_Buy_exclusive_tank2 = "Buy an exclusive tank 2";

    [Header("Пройдено метров")]
    public string string_DriveMeters = "Drive *progress meters";

    /// <summary>
    /// -1 marks the total as not yet computed; GetAllMaxXP fills it on the first call and returns
    /// the cached value afterwards.
    /// </summary>
    private float m_allXP = -1;
    public int countXP_debg = 10;
    public int multipleXP = 10;

	void Awake () {
        instance = this;
	}

    private float GetAllMaxXP()
    {
        if(m_allXP == -1)
        {
            m_allXP = 0.01f * Mathf.Pow(99f, 4) + 495f;
        }
        return m_allXP;
    }
	
	void Update () {
        m_GameTime += Time.deltaTime;
    }

    private void OnDisable()
    {
        PlayerPrefs.SetFloat("GameTime", m_GameTime);
        PlayerPrefs.SetInt("HitElements", m_CountHitElements);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// OnEnable reloads the saved values and OnDisable writes them back, so play time keeps adding
    /// up over sessions. Both default to 0 when no key is saved.
    /// </summary>
    private void OnEnable()
    {
        m_GameTime = PlayerPrefs.GetFloat("GameTime", 0f);
        m_CountHitElements = PlayerPrefs.GetInt("HitElements", 0);
    }
    
    [ContextMenu("Add xp")]
    public void DebugAddXP()
    {
        // With the defaults (10 loops, multipleXP 10), one run adds 100 progress to the tanks
        // entry and 1000 XP.
        for (int i = 0; i < countXP_debg; i++)
        {
            AchievementsManager.AddProgress(string_tank_brought, 1 * multipleXP);
            AchievementsManager.AddXP(10 * multipleXP);
        }
    }
    
    
    /// <summary>
    /// Both branches award 10 XP and 10 gold; isTank only chooses the achievement that counts it
    /// (a tank brought down or an asset taken).
    /// </summary>
    public void OnTankBrought(bool isTank)
    {
        if (isTank)
        {
            AchievementsManager.AddProgress(string_tank_brought, 1);
            AchievementsManager.AddXP(10);
            AchievementsManager.AddGold(10);
        }
        else
        {
            AchievementsManager.AddProgress(string_Take_asset, 1);
            AchievementsManager.AddXP(10);
            AchievementsManager.AddGold(10);
        }
    }

    public void OnUpgradeTank()
    {
        AchievementsManager.AddProgress(string_Upgrade_tank, 1);
    }

    public void OnBuyExclusiveTank1()
    {
        AchievementsManager.AddProgress(string_Buy_exclusive_tank1, 1);
    }

    public void OnBuyExclusiveTank2()
    {
        AchievementsManager.AddProgress(string_Buy_exclusive_tank2, 1);
    }

    public void OnDriveMeters(int meters)
    {
        // MetersCount calls this with whole meters only and keeps the fraction itself.
        AchievementsManager.AddProgress(string_DriveMeters, meters);
    }
}
