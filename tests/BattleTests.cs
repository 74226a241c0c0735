/*
 * Each test builds a battle scene with Scenes.Battle, advances the hosted engine with
 * EngineHost.Frame or EngineHost.Run, and then checks what the game scripts leave on the tanks,
 * bullet and effect pools, panels, chat and AchievementsManager. Input comes from invoking the
 * touch panel's EventTrigger callbacks at screen points (Touch), from Joystick pointer events,
 * from EngineHost.SetAxis, and from invoking Button.onClick. PlayerPrefs and AchievementsManager
 * tie scenes together: a test that calls UnloadScene and builds a second battle checks what the
 * first one saved. Panel finds the health panel that follows a given tank.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BattleTests : EngineTest
{
    // Job 1: the chosen character's tanks and bots; an unknown choice falls back to the first.
    [Fact]
    public void ChosenCharacterGetsItsTanksAndBots()
    {
        // CharNumber 2 selects index 1 in both managers and botGroups. The pair at index 0 is
        // deactivated, and the main player's tank is parented under the chosen manager.
        PlayerPrefs.SetInt("CharNumber", 2);
        BattleScene b = Scenes.Battle(1, 0);
        EngineHost.Frame();
        Assert.Same(b.managers[1], b.game.managerMainPlayer);
        Assert.Same(b.botGroups[1], b.game.trManagerBots);
        Assert.False(b.managers[0].gameObject.activeSelf || b.botGroups[0].gameObject.activeSelf);
        Assert.Same(b.managers[1].transform, b.game.GetMainPlayer().transform.parent);

        EngineHost.UnloadScene();
        PlayerPrefs.SetInt("CharNumber", 7);
        // The asserts after this line run before any frame, so the fallback to index 0 is already
        // in place when Scenes.Battle returns.
        b = Scenes.Battle(1, 0);
        Assert.Same(b.managers[0], b.game.managerMainPlayer);
        Assert.Same(b.botGroups[0], b.game.trManagerBots);
        Assert.False(b.managers[1].gameObject.activeSelf || b.botGroups[1].gameObject.activeSelf);
    }

    // Job 2: the model of level CurrentLvl + 1, named; a level-up swaps it in place with the upgrades and the touch panel.
    [Fact]
    public void PlayerTankFollowsTheLevel()
    {
        PlayerPrefs.SetString("NickName", "Ann");
        // The 16 XP are added before the scene is built, so the tank starts at that level.
        // AchievementsTests sees three level-ups for the same total, and the label shows Lvl 4.
        AchievementsManager.AddXP(16);
        BattleScene b = Scenes.Battle(0, 0);
        EngineHost.Frame();
        Player p = b.game.GetMainPlayer();
        Assert.Equal("Tank1", p.name);
        Assert.False(b.managers[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Ann < Lvl 4 >", Panel(b, p).GetComponentInChildren<Text>().text);

        p.transform.position = new Vector3(3f, 4f, 0f);
        // Both the upgrade value and the position are set before the next level-up. The checks
        // below show that both carry over to the swapped-in model, while the old one is
        // deactivated.
        b.performancePanel.maxHealth.Value = 2f;
        AchievementsManager.AddXP(65);
        Player q = b.game.GetMainPlayer();
        Assert.Equal("Tank2", q.name);
        Assert.False(p.gameObject.activeSelf);
        Assert.Equal(new Vector3(3f, 4f, 0f), q.transform.position);
        Assert.Equal(2f, q.addMaxHealth);
        Assert.Equal(160f, q.Health);
        // The new tank sits at (3, 4) and the touch is at (8, 4), so the direction is +x. An up
        // vector along +x reads as 270° on z.
        Touch(b, 2, new Vector3(8f, 4f, 0f));
        EngineHost.Run(0.5f);
        Assert.Equal(270f, q.transform.eulerAngles.z, 3);
    }

    // Job 2: the saved exclusive tank stays through level-ups and spends no points.
    [Fact]
    public void ExclusiveTankIsKept()
    {
        BattleScene b = Scenes.Battle(0, 0);
        // The selection is saved before the first frame, so the tank is first built as Tank15 with
        // addSpeedReload 20.
        b.managers[0].SaveSelectedTank(15);
        EngineHost.Frame();
        Player p = b.game.GetMainPlayer();
        Assert.Equal("Tank15", p.name);
        Assert.True(p.isExclusive);
        Assert.Equal(20f, p.addSpeedReload);
        // With 81 XP the panel holds 8 points. The same Player object stays in use, the manager's
        // third child stays inactive, and a plus click leaves both the points and addMaxHealth
        // unchanged.
        AchievementsManager.AddXP(81);
        Assert.Same(p, b.game.GetMainPlayer());
        Assert.False(b.managers[0].transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(8, b.performancePanel.HavePoints);
        b.performancePanel.maxHealth.OnClick_Plus();
        Assert.Equal(8, b.performancePanel.HavePoints);
        Assert.Equal(0f, p.addMaxHealth);
    }

    // Job 3: a touch turns the tank toward it until released, the second joystick toward its drag, the axes push it.
    [Fact]
    public void TouchJoystickAndAxesSteerTheTank()
    {
        BattleScene b = Scenes.Battle(0, 0);
        EngineHost.Frame();
        Player p = b.game.GetMainPlayer();
        Touch(b, 0, new Vector3(5f, 0f, 0f));
        EngineHost.Run(0.1f);
        // From 0° toward 270° the turn goes the short way. After 0.1 s it reads 324°, that is 36°
        // turned.
        Assert.Equal(324f, p.transform.eulerAngles.z, 3);
        // Trigger 1 gets no position. After it, the heading holds at 324° for a further second and
        // no bullet is fired.
        b.panelTouch.triggers[1].callback.Invoke(new PointerEventData());
        EngineHost.Run(1f);
        Assert.Equal(324f, p.transform.eulerAngles.z, 3);
        Assert.Empty(b.bullets.GetList);

        UserInputController input = p.GetComponent<UserInputController>();
        input.isTwoJoystick = true;
        input.joystick = EngineHost.Add("Joystick", b.canvas, typeof(Joystick)).GetComponent<Joystick>();
        input.joystick.OnPointerDown(new PointerEventData { position = new Vector2(100f, 100f) });
        input.joystick.OnDrag(new PointerEventData { position = new Vector2(100f, 0f) });
        // delta is the drag point minus the press point: (100, 0) − (100, 100) = (0, −100).
        Assert.Equal(new Vector2(0f, -100f), input.joystick.delta);
        EngineHost.Run(1f);
        // In two-joystick mode the tank faces the drag direction, straight down (up.y = −1), and
        // it has fired.
        Assert.Equal(-1f, p.transform.up.y, 3);
        Assert.NotEmpty(b.bullets.GetList);
        input.joystick.OnPointerUp(new PointerEventData());
        Assert.False(input.joystick.isMovingJoystick);
        // After the joystick is released, a touch toward +x no longer turns the tank: up.y stays
        // −1.
        Touch(b, 0, new Vector3(5f, 0f, 0f));
        EngineHost.Run(0.5f);
        Assert.Equal(-1f, p.transform.up.y, 3);

        EngineHost.SetAxis("Horizontal", 1f);
        EngineHost.Frame();
        // After one frame with Horizontal at 1, x equals this product as written, and y is
        // unmoved.
        Assert.Equal(0.2f / 1.06f * 0.02f, p.transform.position.x, 5);
        Assert.Equal(0f, p.transform.position.y);
    }

    // Job 4: every gun fires once per reload, bullets come from the pool; the player fires only while aiming.
    [Fact]
    public void ShotFiresEveryGunOncePerReload()
    {
        BattleScene b = Scenes.Battle(0, 0);
        EngineHost.Run(1f);
        Player p = b.game.GetMainPlayer();
        Assert.Empty(b.bullets.GetList);
        // The added gun shares the pool, so each shot that is not blocked adds one bullet per gun.
        // Two guns give two bullets here.
        Gun gun2 = EngineHost.Add("Gun2", p.transform, typeof(Gun)).GetComponent<Gun>();
        gun2.bullets = b.bullets;
        p.addBulletDamage = 3f;
        p.Shot();
        // This second call comes inside the reload and adds nothing.
        p.Shot();
        Assert.Equal(2, b.bullets.GetList.Count);
        Bullet bullet = b.bullets.GetList[0].GetComponent<Bullet>();
        // The bullet damage is 13 with addBulletDamage 3, so 10 comes from elsewhere.
        Assert.Equal(13f, bullet.damage);
        Assert.Same(p, bullet.owner);
        Assert.Equal(new Vector3(0f, 0.8f, 0f), bullet.transform.position);
        Assert.Equal(new Vector2(0f, 12f), bullet.GetComponent<Rigidbody2D>().velocity);

        EngineHost.Run(0.48f);
        p.Shot();
        // With addSpeedReload 0, the reload is over 0.48 s and at most 0.52 s: blocked at 0.48 s,
        // firing at 0.52 s.
        Assert.Equal(2, b.bullets.GetList.Count);
        EngineHost.Run(0.04f);
        p.addSpeedReload = 10f;
        // With addSpeedReload 10, the next reload lies over 0.24 s and at most 0.26 s, as the two
        // checks below show.
        p.Shot();
        Assert.Equal(4, b.bullets.GetList.Count);
        EngineHost.Run(0.24f);
        p.Shot();
        Assert.Equal(4, b.bullets.GetList.Count);
        EngineHost.Run(0.02f);
        p.Shot();
        Assert.Equal(6, b.bullets.GetList.Count);
        EngineHost.Run(0.3f);
        // After a further 0.3 s the first bullet, fired 1.08 s earlier, is inactive.
        Assert.False(bullet.gameObject.activeSelf);
        Touch(b, 0, new Vector3(0f, 5f, 0f));
        EngineHost.Frame();
        // Aiming with a touch fires again, yet the count stays 6. The inactive first bullet is
        // reused from the pool rather than a new one being made.
        Assert.Equal(6, b.bullets.GetList.Count);
        Assert.True(bullet.gameObject.activeSelf);
    }

    // Job 5: a bot at zero health goes with an explosion and a track, its killer gets the XP; a gone shooter gets none.
    [Fact]
    public void BotAtZeroHealthIsDestroyed()
    {
        BattleScene b = Scenes.Battle(2, 0);
        EngineHost.Run(0.6f);
        Player p = b.game.GetMainPlayer();
        Player bot = b.bots[0];
        bot.transform.position = new Vector3(0f, 2f, 0f);
        bot.Health = 5f;
        p.Shot();
        EngineHost.Run(0.1f);
        // The check uses ==, so Unity's null comparison counts the destroyed bot as null.
        Assert.True(bot == null);
        GameObject explosion = Assert.Single(b.poolExplosion.GetList);
        GameObject track = Assert.Single(b.poolTrack.GetList);
        Assert.True(explosion.activeSelf && track.activeSelf);
        Assert.Equal(explosion.transform.position, track.transform.position);
        // The explosion and the track are placed together where the bot died, at y≈2.
        Assert.Equal(2f, explosion.transform.position.y, 0);
        Assert.Equal("Player killed Bot1", b.chat.GetComponentInChildren<Text>().text);
        Assert.Equal(10, AchievementsManager.XP);

        EngineHost.Run(0.5f);
        Player bot2 = b.bots[1];
        bot2.transform.position = new Vector3(0f, 2f, 0f);
        bot2.Health = 5f;
        p.Shot();
        // The shooter is deactivated while its bullet is still in flight. The bot still dies, but
        // the chat line names no killer and XP stays at 10.
        p.gameObject.SetActive(false);
        EngineHost.Run(0.1f);
        Assert.True(bot2 == null);
        Assert.Equal("Bot2 died", b.chat.GetComponentsInChildren<Text>()[1].text);
        Assert.Equal(10, AchievementsManager.XP);
    }

    // Job 5: the player at zero health ends the game and stays.
    [Fact]
    public void PlayerAtZeroHealthEndsTheGame()
    {
        BattleScene b = Scenes.Battle(1, 0);
        EngineHost.Run(0.3f);
        Player p = b.game.GetMainPlayer();
        p.Health = 10f;
        // The bot is placed onto the tank. With Health 10, a single frame of this contact ends the
        // game.
        b.bots[0].transform.position = new Vector3(0f, 1f, 0f);
        EngineHost.Frame();
        Assert.True(b.game.isGameOver);
        Assert.True(b.gameMenu.panelEnd.activeSelf);
        Assert.Equal("Defeat\nKills: 0\nScore: 0\nPlace: -", b.gameMenu.textEnd.text);
        Assert.Equal("Bot1 killed Player", b.chat.GetComponentInChildren<Text>().text);
        // After defeat the player's object is still active.
        Assert.True(p.gameObject.activeSelf);
    }

    // Health cap (exclusive +200), the bar over the tank and its panel shown again on enable, regeneration and
    // LowHealth.
    [Fact]
    public void HealthIsCappedAndShown()
    {
        BattleScene b = Scenes.Battle(0, 0);
        EngineHost.Frame();
        Player p = b.game.GetMainPlayer();
        Transform panel = Panel(b, p);
        Slider bar = panel.GetComponentsInChildren<Slider>(true)[0];
        // The bar is hidden at full health and appears once health is set below the cap.
        Assert.False(bar.gameObject.activeSelf);
        p.addMaxHealth = 3f;
        p.Health = 500f;
        // With addMaxHealth 3 the cap is 130, so 500 is clamped to 130.
        Assert.Equal(130f, p.Health);
        p.Health = 33f;
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(33f, bar.value);
        Assert.Equal(130f, bar.maxValue);
        Assert.False(p.LowHealth());
        p.Health = 32f;
        // LowHealth is false at 33 and true at 32, so the threshold lies between them.
        Assert.True(p.LowHealth());
        EngineHost.Run(1f);
        // One second of regeneration adds 0.02.
        Assert.Equal(32.02f, p.Health, 4);
        p.transform.position = new Vector3(2f, 1f, 0f);
        EngineHost.Frame();
        Assert.Equal(new Vector3(1032f, 616f, 10f), panel.position);
        p.isExclusive = true;
        p.Health = 1000f;
        // An exclusive tank is capped at 300 here, with addMaxHealth still at 3.
        Assert.Equal(300f, p.Health);
        p.gameObject.SetActive(false);
        // The panel follows the tank's active state both ways.
        Assert.False(panel.gameObject.activeSelf);
        p.gameObject.SetActive(true);
        Assert.True(panel.gameObject.activeSelf);
    }

    // Job 6: a resource loses health to bullets and tanks, explodes at zero and pays who destroyed it.
    [Fact]
    public void ResourceIsDestroyedAndPays()
    {
        BattleScene b = Scenes.Battle(0, 1);
        EngineHost.Run(0.6f);
        ResourceBase r = b.resources[0];
        Player p = b.game.GetMainPlayer();
        p.transform.position = new Vector3(-8f, 3f, 0f);
        p.Shot();
        EngineHost.Run(0.3f);
        // The shot from (−8, 3) leaves the resource at 40.
        Assert.Equal(40f, r.Health);
        p.transform.position = new Vector3(-8f, 6f, 0f);
        EngineHost.Frame();
        // In contact, the resource loses 5 on each frame. The tank drops to 90 on the first frame
        // and is still 90, to two places, on the next.
        Assert.Equal(35f, r.Health);
        Assert.Equal(90f, p.Health, 2);
        EngineHost.Frame();
        Assert.Equal(30f, r.Health);
        Assert.Equal(90f, p.Health, 2);
        EngineHost.Run(0.12f);
        Assert.True(r == null);
        Assert.True(Assert.Single(b.poolExplosion.GetList).activeSelf);
        // Destroying the resource pays the player 10 XP.
        Assert.Equal(10, AchievementsManager.XP);
    }

    // Job 7: kill feed lines from the prefab, gone after 3 s.
    [Fact]
    public void ChatLinesGoAfterThreeSeconds()
    {
        BattleScene b = Scenes.Battle(1, 0);
        EngineHost.Frame();
        b.chat.Print(b.game.GetMainPlayer(), b.bots[0]);
        b.chat.PrintHeroDie(b.bots[0]);
        Text[] lines = b.chat.GetComponentsInChildren<Text>();
        // Print and PrintHeroDie each add a line in call order, and each line carries a
        // DelChattext.
        Assert.Equal(new[] { "Player killed Bot1", "Bot1 died" }, System.Array.ConvertAll(lines, t => t.text));
        Assert.NotNull(lines[0].GetComponent<DelChattext>());
        EngineHost.Run(2.9f);
        // The lines remain at 2.9 s and are gone by 3.1 s.
        Assert.Equal(2, b.chat.GetComponentsInChildren<Text>().Length);
        EngineHost.Run(0.2f);
        Assert.Empty(b.chat.GetComponentsInChildren<Text>());
    }

    // Job 8: the replay button brings the lost tank back at full health.
    [Fact]
    public void ReplayBringsThePlayerBack()
    {
        BattleScene b = Scenes.Battle(0, 1);
        EngineHost.Run(0.3f);
        Player p = b.game.GetMainPlayer();
        p.Health = 5f;
        // This is the spot where contact with the resource cost the tank 10 in the previous test,
        // so one frame at Health 5 ends the game.
        p.transform.position = new Vector3(-8f, 6f, 0f);
        EngineHost.Frame();
        Assert.True(b.game.isGameOver);
        int raised = 0;
        b.gameMenu.OnReplaySuccess += () => raised++;
        b.gameMenu.OnClick_Replay();
        Assert.Equal(1, raised);
        Assert.False(b.game.isGameOver);
        Assert.False(b.gameMenu.panelEnd.activeSelf);
        // Replay raises OnReplaySuccess once, hides the end panel and sets health to 100.
        Assert.Equal(100f, p.Health);
    }

    // Job 9: a point per level-up; the plus buttons spend it and apply the values, crossed as written; the
    // next battle's tank starts with them, at full health, and its level-up pays one point.
    [Fact]
    public void UpgradesSpendPointsOnTheTank()
    {
        BattleScene b = Scenes.Battle(0, 0);
        EngineHost.Frame();
        Assert.False(b.performancePanel.goPanel.activeSelf);
        AchievementsManager.AddXP(16);
        Assert.True(b.performancePanel.goPanel.activeSelf);
        // 16 XP give three level-ups and so three points, and the panel opens.
        Assert.Equal(3, b.performancePanel.HavePoints);
        b.performancePanel.gunDamage.GetComponent<Button>().onClick.Invoke();
        b.performancePanel.maxHealth.GetComponent<Button>().onClick.Invoke();
        Assert.True(b.performancePanel.goPanel.activeSelf);
        b.performancePanel.bodyDamage.GetComponent<Button>().onClick.Invoke();
        // The panel closes when the third point is spent.
        Assert.False(b.performancePanel.goPanel.activeSelf);
        Assert.Equal(0, b.performancePanel.HavePoints);
        Player p = b.game.GetMainPlayer();
        Assert.Equal(1f, b.performancePanel.gunDamage.Value);
        Assert.Equal(1f, p.addSpeedReload);
        Assert.Equal(1f, p.addMaxHealth);
        // After one click on each of the three buttons, addSpeedReload, addMaxHealth and
        // addBulletDamage are each 1 and addDamageBody stays 0.
        Assert.Equal(1f, p.addBulletDamage);
        Assert.Equal(0f, p.addDamageBody);

        EngineHost.UnloadScene();
        b = Scenes.Battle(0, 0);
        EngineHost.Frame();
        p = b.game.GetMainPlayer();
        // The next battle restores the values and starts at maxHealth + 10, so one point of max
        // health adds 10 here. The spent points are not restored.
        Assert.Equal(new[] { 1f, 1f, 1f, p.maxHealth + 10f }, new[] { b.performancePanel.maxHealth.Value, p.addMaxHealth, p.addSpeedReload, p.Health });
        Assert.Equal(0, b.performancePanel.HavePoints);
        // 26 XP in total reach level 4 (0.01·4⁴ + 5·4 = 22.56; level 5 needs 31.25), one more
        // level-up, so one point.
        AchievementsManager.AddXP(10);
        Assert.Equal(1, b.performancePanel.HavePoints);
    }

    private static void Touch(BattleScene b, int trigger, Vector3 world)
    {
        // Converts a world point to screen coordinates with the main camera, then invokes the
        // callback of the trigger at that index. The tests use index 0 to press, 1 to release and
        // 2 for the panel after a level-up.
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        b.panelTouch.triggers[trigger].callback.Invoke(new PointerEventData { position = new Vector2(screen.x, screen.y) });
    }

    private static Transform Panel(BattleScene b, Player p)
    {
        // Passing true includes inactive panels, so a hidden panel is still found. If no panel
        // follows the tank, Array.Find gives null and .transform throws NullReferenceException.
        return System.Array.Find(b.canvas.GetComponentsInChildren<SliderHealthPlayer>(true), s => s.targetTransform == p.transform).transform;
    }
}
