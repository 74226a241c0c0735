using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The achievements read from Resources/Achievements, and the XP and gold totals kept in
/// PlayerPrefs ("XP", "Gold"); the level follows the XP.
/// </summary>
public static class AchievementsManager
{
    private const int maxLevel = 99;
    private static List<Achievement> m_achievements;

    /// <summary>
    /// Raised once for each level gained, with that level (0-based, as CurrentLvl).
    /// </summary>
    public static event Action<int> OnLevelUp;

    public static List<Achievement> Achievements
    {
        get
        {
            if (m_achievements == null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<Achievement>), new XmlRootAttribute("Achievements"));
                m_achievements = (List<Achievement>)serializer.Deserialize(new StringReader(Resources.Load<TextAsset>("Achievements").text));
            }
            return m_achievements;
        }
    }

    public static int XP
    {
        get { return PlayerPrefs.GetInt("XP", 0); }
    }

    /// <summary>
    /// The highest level L (0 to 99) whose need, 0.01·L⁴ + 5·L XP in total, is reached; compared in
    /// hundredths of XP so that it stays exact.
    /// </summary>
    public static int CurrentLvl
    {
        get
        {
            long xp = XP;
            int level = 0;
            while (level < maxLevel && (long)Math.Pow(level + 1, 4) + 500L * (level + 1) <= 100L * xp)
            {
                level++;
            }
            return level;
        }
    }

    /// <summary>
    /// Adds count to the progress of the achievement whose id is key, then pays at most one level:
    /// a plain achievement once, a repeated one for its current level before moving to the next
    /// (a MANUAL one past its last level has target 0 and pays nothing).
    /// </summary>
    public static void AddProgress(string key, int count)
    {
        foreach (Achievement achievement in Achievements)
        {
            if (achievement.id != key)
                continue;
            achievement.AddProgress(count);
            if (!achievement.Unlocked || (achievement.repeated ? achievement.MaxProgress <= 0 : achievement.rewardReceived))
                return;
            AddXP(achievement.RewardedXP);
            AddGold(achievement.RewardedGold);
            if (achievement.repeated)
                achievement.NextLevel();
            else
                achievement.rewardReceived = true;
            return;
        }
    }

    public static void AddXP(int count)
    {
        int lastLevel = CurrentLvl;
        PlayerPrefs.SetInt("XP", XP + count);
        int newLevel = CurrentLvl;
        for (int level = lastLevel + 1; level <= newLevel; level++)
        {
            if (OnLevelUp != null)
                OnLevelUp(level);
        }
    }

    public static void AddGold(int count)
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 0) + count);
    }
}
