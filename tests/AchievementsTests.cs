using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementsTests : EngineTest
{
    private static Achievement Ach(string id)
    {
        return AchievementsManager.Achievements.Find(a => a.id == id);
    }

    private static int Gold
    {
        get { return PlayerPrefs.GetInt("Gold"); }
    }

    // Job 1: ManagerAchivment's calls raise progress, pay each unlock once and move repeated ones on.
    [Fact]
    public void ManagerAchivmentCallsPayAchievements()
    {
        BattleScene battle = Scenes.Battle(0, 0);
        EngineHost.Frame();
        ManagerAchivment manager = battle.managerAchivment;
        for (int i = 0; i < 6; i++)
        {
            manager.OnUpgradeTank();
        }
        Assert.Equal(new[] { 6, 100, 50 }, new[] { Ach(manager.string_Upgrade_tank).CurrentProgress, AchievementsManager.XP, Gold });
        manager.OnBuyExclusiveTank1();
        manager.OnBuyExclusiveTank2();
        Assert.Equal(new[] { 500, 250 }, new[] { AchievementsManager.XP, Gold });
        // 10 rounds of 10 tanks: FUNCTION targets 5, 20, 45, 80 are paid, 125 is next.
        manager.DebugAddXP();
        Achievement tanks = Ach(manager.string_tank_brought);
        Assert.Equal(new[] { 100, 4, 125, 1650, 400 }, new[] { tanks.CurrentProgress, tanks.currentLevel, tanks.MaxProgress, AchievementsManager.XP, Gold });
        Assert.Equal("125 tanks are brought down", tanks.Description);
        Application.systemLanguage = SystemLanguage.Russian;
        Assert.Equal("Подбейте 125 танков", tanks.Description);
    }

    // Job 1: MetersCount reports whole units every 3 s and on disable; an exclusive tank counts nothing.
    [Fact]
    public void MetersCountFeedsDriveAchievement()
    {
        BattleScene battle = Scenes.Battle(0, 0);
        EngineHost.Run(1f);
        Player player = battle.game.GetMainPlayer();
        Achievement drive = Ach(battle.managerAchivment.string_DriveMeters);
        player.transform.position = new Vector3(0f, 100.6f, 0f);
        EngineHost.Run(1.5f);
        Assert.Equal(0, drive.CurrentProgress);
        EngineHost.Run(1f);
        Assert.Equal(new[] { 100, 1, 50, 20 }, new[] { drive.CurrentProgress, drive.currentLevel, AchievementsManager.XP, Gold });
        Assert.Equal("Drive 1000 meters", drive.Description);
        // The 50 XP level up swapped the model; the new one counts on.
        player = battle.game.GetMainPlayer();
        player.transform.position = new Vector3(0f, 104.1f, 0f);
        EngineHost.Run(0.5f);
        player.gameObject.SetActive(false);
        Assert.Equal(103, drive.CurrentProgress);
        EngineHost.UnloadScene();

        PlayerPrefs.SetInt("TankSelected", 15);
        battle = Scenes.Battle(0, 0);
        EngineHost.Run(1f);
        player = battle.game.GetMainPlayer();
        player.transform.position = new Vector3(0f, 50f, 0f);
        EngineHost.Run(3f);
        player.gameObject.SetActive(false);
        Assert.True(player.isExclusive);
        Assert.Equal(103, drive.CurrentProgress);
    }

    // Job 2: a resource run down and a bot rammed each pay 10 XP and 10 gold and count their achievement.
    [Fact]
    public void KillsAndAssetsPayAndCount()
    {
        BattleScene battle = Scenes.Battle(1, 1);
        EngineHost.Run(1f);
        Player player = battle.game.GetMainPlayer();
        ManagerAchivment manager = battle.managerAchivment;
        player.transform.position = battle.resources[0].transform.position;
        EngineHost.Run(0.5f);
        Assert.False(battle.resources[0]);
        Assert.Equal(new[] { 1, 0, 10, 10 }, new[] { Ach(manager.string_Take_asset).CurrentProgress, Ach(manager.string_tank_brought).CurrentProgress, AchievementsManager.XP, Gold });
        Player bot = battle.bots[0];
        bot.Health = 4f;
        bot.transform.position = player.transform.position;
        EngineHost.Run(0.1f);
        Assert.False(bot);
        Assert.Equal(new[] { 1, 1, 20, 20 }, new[] { Ach(manager.string_Take_asset).CurrentProgress, Ach(manager.string_tank_brought).CurrentProgress, AchievementsManager.XP, Gold });
    }

    // Job 3: XP and gold in PlayerPrefs, levels from 0.01·L⁴ + 5·L, and the panels and label that follow.
    [Fact]
    public void LevelsFollowXPAndPanelsReact()
    {
        BattleScene battle = Scenes.Battle(0, 0);
        EngineHost.Frame();
        List<int> ups = new List<int>();
        Action<int> onUp = ups.Add;
        AchievementsManager.OnLevelUp += onUp;
        AchievementsManager.AddXP(5);
        AchievementsManager.AddGold(7);
        Assert.Equal(new[] { 5, 7, 0 }, new[] { PlayerPrefs.GetInt("XP"), PlayerPrefs.GetInt("Gold"), AchievementsManager.CurrentLvl });
        AchievementsManager.AddXP(1);
        Assert.Equal(new[] { 1 }, ups);
        Assert.True(battle.performancePanel.goPanel.activeSelf);
        AchievementsManager.AddXP(10);
        Assert.Equal(new[] { 1, 2, 3 }, ups);
        Assert.Equal(3, battle.performancePanel.HavePoints);
        Assert.Equal("Level 1", battle.levelPanel.text.text);
        battle.levelPanel.OnEndAnimation();
        Assert.Equal("Level 4", battle.levelPanel.text.text);
        Player player = battle.game.GetMainPlayer();
        SliderHealthPlayer panel = Array.Find(battle.canvas.GetComponentsInChildren<SliderHealthPlayer>(), p => p.targetTransform == player.transform);
        Assert.Equal("Player < Lvl 4 >", panel.GetComponentInChildren<Text>().text);
        AchievementsManager.AddXP(133);
        Assert.Equal(9, AchievementsManager.CurrentLvl);
        AchievementsManager.AddXP(1);
        Assert.Equal(10, AchievementsManager.CurrentLvl);
        AchievementsManager.OnLevelUp -= onUp;
    }

    // Job 4: playing time and hits are saved on disable and read back by the next scene.
    [Fact]
    public void PlayingTimeAndHitsLastAcrossRuns()
    {
        PlayerPrefs.SetInt("HitElements", 7);
        Scenes.Battle(0, 0);
        EngineHost.Run(2f);
        EngineHost.UnloadScene();
        Assert.Equal(2f, PlayerPrefs.GetFloat("GameTime"), 3);
        Scenes.Battle(0, 0);
        EngineHost.Run(1f);
        EngineHost.UnloadScene();
        Assert.Equal(3f, PlayerPrefs.GetFloat("GameTime"), 3);
        Assert.Equal(7, PlayerPrefs.GetInt("HitElements"));
    }

    // Rules: one level per call; a MANUAL achievement past its last level pays nothing.
    [Fact]
    public void AddProgressPaysOneLevelPerCall()
    {
        Achievement drive = Ach("Drive *progress meters");
        AchievementsManager.AddProgress(drive.id, 20000);
        Assert.Equal(new[] { 1, 50, 20 }, new[] { drive.currentLevel, AchievementsManager.XP, Gold });
        AchievementsManager.AddProgress(drive.id, 0);
        AchievementsManager.AddProgress(drive.id, 0);
        Assert.Equal(new[] { 3, 1250, 620 }, new[] { drive.currentLevel, AchievementsManager.XP, Gold });
        AchievementsManager.AddProgress(drive.id, 5);
        Assert.Equal(new[] { 3, 0, 20005, 1250, 620 }, new[] { drive.currentLevel, drive.MaxProgress, drive.CurrentProgress, AchievementsManager.XP, Gold });
    }

    // Rule: texts in the system language's table; a key the table lacks, or a language without one, comes back as it is.
    [Fact]
    public void LocalizationFollowsSystemLanguage()
    {
        Assert.Equal("Level", XLocalization.Get("Level"));
        Application.systemLanguage = SystemLanguage.Russian;
        Assert.Equal(new[] { "Уровень", "Не получено", "Охотник на танки", "No such key" },
            new[] { XLocalization.Get("Level"), XLocalization.Get("Locked"), XLocalization.Get("Tank hunter"), XLocalization.Get("No such key") });
        Application.systemLanguage = SystemLanguage.English;
        Assert.Equal("Level", XLocalization.Get("Level"));
    }

    // Rule: QuadFunc is (a·x^pow + b·x + c)·z; the defaults give a target growing with the level.
    [Fact]
    public void QuadFuncReadsAsPolynomial()
    {
        Assert.Equal(new[] { 5, 20, 45, 80 }, new[] { 1, 2, 3, 4 }.Select(x => MathUtils.QuadFunc(1, 0, 0, x, 5, 2)));
        Assert.Equal(78, MathUtils.QuadFunc(2, 3, 4, 2, 3, 3));
    }

    // Rule: the level stops at 99, with one OnLevelUp per level gained.
    [Fact]
    public void LevelIsCappedAt99()
    {
        List<int> ups = new List<int>();
        Action<int> onUp = ups.Add;
        AchievementsManager.OnLevelUp += onUp;
        AchievementsManager.AddXP(961091);
        Assert.Equal(new[] { 98, 98, 98 }, new[] { AchievementsManager.CurrentLvl, ups.Count, ups[97] });
        AchievementsManager.AddXP(1);
        AchievementsManager.AddXP(5000000);
        AchievementsManager.OnLevelUp -= onUp;
        Assert.Equal(new[] { 99, 99, 99 }, new[] { AchievementsManager.CurrentLvl, ups.Count, ups[98] });
    }
}
