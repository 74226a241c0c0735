using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

/***********************************************************************************************************
 *	This class stores achievement.
 ***********************************************************************************************************/

[System.Serializable]//attribute added to show the class in Inspector (for Editor)
public class Achievement
{

    /// <summary>
    /// Name of achievement. This field will be localized!
    /// </summary>
    public string name = "name";

    /// <summary>
    /// Description of achievement. This field will be localized!
    /// </summary>
    public string description = "description";

    /// <summary>
    /// if "true" then the achievement will be continuously.
    /// Levels play role.
    /// </summary>
    public bool repeated = false;

    /// <summary>
    /// MANUAL reads per-level values from achLevels, while FUNCTION computes them with
    /// MathUtils.QuadFunc from the modifiers below. Either result feeds MaxProgress and the rewards
    /// only when repeated is true.
    /// </summary>
    public CalculatingMethod calculatingMethod;

    public int maxProgress = 1; //for repeated progress = 0;

    //aspects for MANUAL calculating method
    public List<AchievementLevel> achLevels = new List<AchievementLevel>(1);

    //aspects for FUNCTION calculating method
    public int progressAMod = 1;
    public int progressBMod = 0;
    public int progressCMod = 0;

    public int progressPow = 2;

    public int progressZMod = 5;


    public int goldAMod = 1;
    public int goldBMod = 0;
    public int goldCMod = 0;

    public int goldPow = 2;

    public int goldZMod = 5;


    public int xpAMod = 1;
    public int xpBMod = 0;
    public int xpCMod = 0;

    public int xpPow = 2;

    public int xpZMod = 5;


    public int rewardedXP; //for repeated progress = 0;
    public int rewardedGold; //for repeated progress = 0;

    public string Description
    {
        get { return FormattedDescription(description); }
    }

    public enum CalculatingMethod
    {
        /// <summary>
        /// XmlEnum keeps the stored text fixed, so renaming a member does not break existing XML.
        /// </summary>
        [XmlEnum("MANUAL")]
        MANUAL = 0,

        [XmlEnum("FUNCTION")]

        FUNCTION
    }

    string FormattedDescription(string text)
    {
        string localized = XLocalization.Get(text);
        // Replaced with MaxProgress, so the description of a repeated achievement follows the
        // current level's target.
        if (localized.Contains("*progress"))
        {
            localized = localized.Replace("*progress", MaxProgress.ToString());
        }
        return localized;
    }

    #region Dynamic variables. DO NOT ADD NEW VARIABLES TO DB AFTER APPLICATION HAS BEEN RELEASED!!!

    /// <summary>
    /// Unique id of achievement.
    /// This id is used for Player Prefs so DO NOT change this id if progress variable is not equals to 0!
    /// </summary>
    public string id = "id";

    /// <summary>
    /// Current progress of achievement.
    /// </summary>
    [XmlIgnore]
    public int CurrentProgress
    {
        // Progress, level and the reward flag live in PlayerPrefs under keys built from id, so a
        // changed id starts the achievement from zero.
        get
        {
            return PlayerPrefs.GetInt("AchProgress_" + id, 0);
        }
        private set
        {
            // PlayerPrefs writes reach disk on PlayerPrefs.Save or a normal quit.
            PlayerPrefs.SetInt("AchProgress_" + id, value);
        }
    }

    /// <summary>
    /// True if reward was received, false - if not.
    /// </summary>
    [XmlIgnore]
    public bool rewardReceived
    {
        get
        {
            // Any nonzero stored value reads as true.
            return PlayerPrefs.GetInt("AchReward_" + id, 0) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("AchReward_" + id, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Progress which must complete to unlock achievement.
    /// </summary>
    [XmlIgnore]
    public int MaxProgress { get { return (repeated ? nextProgress : maxProgress); } }

    /// <summary>
    /// Returns amount of XP which is rewarded after achievement unlocking.
    /// </summary>
    public int RewardedXP { get { return (repeated ? nextXP : rewardedXP); } }

    /// <summary>
    /// Return amount of coins which is rewarded after achievement unlocking.
    /// </summary>
    public int RewardedGold { get { return (repeated ? nextGold : rewardedGold); } }

    /// <summary>
    /// Returns true if achievement was unlocked, false - if now.
    /// </summary>
    public bool Unlocked
    {

        get
        {
            // For a repeated MANUAL achievement past the last entry of achLevels, MaxProgress is
            // 0, so non-negative progress reads as unlocked.
            return CurrentProgress >= MaxProgress;
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adds progress to total progress variable.
    /// </summary>
    /// <param name="count">progress value to add (for example: 5)</param>
    public void AddProgress(int count)
    {
        // Not clamped: progress may exceed MaxProgress, and a negative count lowers it.
        CurrentProgress += count;
    }

    /// <summary>
    /// Call this method to mark that new level unlocked.
    /// The whole progress will depend on levels states.
    /// For example: id your achievement is «Buy ten things”, you must add 'progress' value to icrease current progress after purchase.
    /// If achievement is «Buy one thing 10 times», you must add 'progress' to "CurrentProgress" property and call NextLevel() method to change the level.
    /// </summary>
    public void NextLevel()
    {
        // Neither progress nor rewardReceived is reset here, so each level's target is compared
        // with the running total.
        currentLevel++;
    }

    /// <summary>
    /// Current level.
    /// </summary>
    [XmlIgnore]
    public int currentLevel
    {
        get
        {
            return PlayerPrefs.GetInt("AchLevel_" + id, 0);
        }

        private set
        {
            PlayerPrefs.SetInt("AchLevel_" + id, value);
        }
    }

    [XmlIgnore]
    public int nextProgress
    {
        get
        {
            // currentLevel indexes achLevels directly. FUNCTION passes currentLevel + 1, so level
            // 0 uses argument 1.
            return (calculatingMethod == CalculatingMethod.MANUAL) ? ((currentLevel < achLevels.Count) ? (achLevels[currentLevel].progress) : 0) :
                MathUtils.QuadFunc(progressAMod, progressBMod, progressCMod, currentLevel + 1, progressZMod, progressPow);
        }
    }

    [XmlIgnore]
    public int nextGold
    {
        get
        {
            return (calculatingMethod == CalculatingMethod.MANUAL) ? ((currentLevel < achLevels.Count) ? (achLevels[currentLevel].gold) : 0) :
                MathUtils.QuadFunc(goldAMod, goldBMod, goldCMod, currentLevel + 1, goldZMod, goldPow);
        }
    }

    [XmlIgnore]
    public int nextXP
    {
        get
        {
            return (calculatingMethod == CalculatingMethod.MANUAL) ? ((currentLevel < achLevels.Count) ? (achLevels[currentLevel].xp) : 0) :
                MathUtils.QuadFunc(xpAMod, xpBMod, xpCMod, currentLevel + 1, xpZMod, xpPow);
        }
    }

    #endregion
}

/// <summary>
/// One entry per level of a MANUAL achievement, at index currentLevel: the progress target and the
/// gold and XP paid for reaching it.
/// </summary>
public class AchievementLevel
{
    /// <summary>
    /// Achievement's progress at this level.
    /// </summary>
    public int progress;
    /// <summary>
    /// Achievement's gold rewarde at this lefvel
    /// </summary>
    public int gold;
    /// <summary>
    /// Achievement's XP rewarde at this lefvel
    /// </summary>
    public int xp;
}
