// The start: clicks through the menu as a player does, then plays a battle on the engine's
// stand-in with a touch held toward the nearest bot, and prints what happens as it happens.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The cap on Time.time, in seconds, after which the battle loop stops if no other exit has
    /// come first.
    /// </summary>
    private const float GameTime = 90f;

    public static void Main()
    {
        // Seeds UnityEngine.Random, so the Random.Range draws (such as AIBot's pick between Rotate
        // and Stay, or BattleField's random points) come out the same on each run.
        Random.InitState(1);
        MenuScene menu = Scenes.Menu();
        // Lets one frame run, so the menu's components have run before the card texts are printed.
        EngineHost.Frame();
        foreach (UITank card in menu.cards)
        {
            Say(card.name + ": " + card.textLevl.text + (card.isLockItem ? ", locked" : string.Empty));
        }
        menu.sortMM.ToCharMenu();
        Say("Play: the character panel is " + (menu.charChoose.gameObject.activeSelf ? "open" : "closed"));
        menu.charChoose.ChooseCharOne();
        Say("Character 1 chosen, the panel is " + (menu.charChoose.gameObject.activeSelf ? "open" : "closed"));
        // The menu is unloaded before the battle scene is built, so its objects are gone from the
        // battle.
        EngineHost.UnloadScene();

        BattleScene battle = Scenes.Battle();
        // The event passes the 0-based level, so 1 is added to print it as the player sees it,
        // matching the CurrentLvl + 1 printed at the end.
        AchievementsManager.OnLevelUp += level => Say("Level up: level " + (level + 1));
        EngineHost.Frame();
        Player player = battle.game.GetMainPlayer();
        Say(string.Format("Battle: {0} drives {1} (level {2}, health {3}), {4} bots on the field", player.PlayerName,
            player.name, player.level, player.Health, battle.bots.Count));

        // Each tank's Health as of the last frame; a drop against it is reported as a hit.
        Dictionary<Player, float> health = new Dictionary<Player, float>();
        // Bullets seen active; a pooled bullet is dropped from the set when it goes inactive, so
        // that its next shot is reported again.
        HashSet<GameObject> flying = new HashSet<GameObject>();
        // Chat Text components already printed, so each line is printed once while it stays on
        // screen.
        HashSet<Text> lines = new HashSet<Text>();
        int xp = AchievementsManager.XP;
        while (Time.time < GameTime)
        {
            player = battle.game.GetMainPlayer();
            // Null once every bot has been destroyed, which ends the loop.
            Player target = Nearest(player, battle.bots);
            if (target == null)
            {
                Say("No bot is left");
                break;
            }
            Aim(battle, player, target);
            EngineHost.Frame();

            foreach (GameObject bullet in battle.bullets.GetList)
            {
                // Add returns false for a bullet already seen in flight, so one shot is reported
                // once, not once per frame.
                if (bullet.activeSelf && flying.Add(bullet))
                    Say(bullet.GetComponent<Bullet>().owner.name + " fires");
                else if (!bullet.activeSelf)
                    flying.Remove(bullet);
            }
            // The player is added to a copy of the bots list, so battle.bots keeps only bots.
            List<Player> tanks = new List<Player>(battle.bots);
            tanks.Add(player);
            foreach (Player tank in tanks)
            {
                float last;
                // The check on tank skips destroyed objects. The 0.01 margin keeps very small
                // changes from counting as hits, and a rise in health is never reported.
                if (tank && health.TryGetValue(tank, out last) && tank.Health < last - 0.01f)
                    Say(string.Format("{0} is hit: health {1:0.0}", tank.name, tank.Health));
                if (tank)
                    health[tank] = tank.Health;
            }
            foreach (Text line in battle.chat.GetComponentsInChildren<Text>())
            {
                if (lines.Add(line))
                    Say("Chat: " + line.text);
            }
            if (AchievementsManager.XP != xp)
            {
                Say(string.Format("XP {0} (+{1})", AchievementsManager.XP, AchievementsManager.XP - xp));
                xp = AchievementsManager.XP;
            }
            if (battle.game.isGameOver)
            {
                Say("Game over: " + battle.gameMenu.textEnd.text.Replace("\n", ", "));
                break;
            }
        }
        // FindAll(bot => bot) keeps only bots not yet destroyed, while Count on the full list
        // still counts every bot placed at the start.
        Say(string.Format("End: {0} of {1} bots left, player health {2:0}, XP {3}, level {4}", battle.bots.FindAll(bot => bot).Count,
            battle.bots.Count, battle.game.GetMainPlayer().Health, AchievementsManager.XP, AchievementsManager.CurrentLvl + 1));
        EngineHost.UnloadScene();
    }

    /// <summary>
    /// Starts from the first live bot and replaces it only with a strictly closer one, so on a tie
    /// the earlier bot in the list is kept.
    /// </summary>
    private static Player Nearest(Player player, List<Player> bots)
    {
        Player nearest = null;
        foreach (Player bot in bots)
        {
            if (bot && (nearest == null || Vector3.Distance(bot.transform.position, player.transform.position)
                < Vector3.Distance(nearest.transform.position, player.transform.position)))
                nearest = bot;
        }
        return nearest;
    }

    // Holds a touch on PanelTouch over the target, and drives toward it while it is far.
    private static void Aim(BattleScene battle, Player player, Player target)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
        // triggers[0] is the PointerDown entry, because Scenes.Battle adds PointerDown first.
        battle.panelTouch.triggers[0].callback.Invoke(new PointerEventData { position = new Vector2(screen.x, screen.y) });
        Vector3 toTarget = target.transform.position - player.transform.position;
        // Drives at full input only while the target is more than 8 units away. For example, an
        // offset of (10, 0) gives the drive (1, 0), while (6, 0) gives zero, so the tank stops and
        // keeps firing.
        Vector3 drive = toTarget.magnitude > 8f ? toTarget.normalized : Vector3.zero;
        EngineHost.SetAxis("Horizontal", drive.x);
        // The battle lies in the x-y plane, so the y part of the direction goes to the Vertical
        // axis.
        EngineHost.SetAxis("Vertical", drive.y);
    }

    private static void Say(string text)
    {
        // Time is right-aligned in six characters with two decimals; for example, 3.5 prints as "
        // 3.50".
        System.Console.WriteLine(string.Format("[{0,6:0.00}s] {1}", Time.time, text));
    }
}
