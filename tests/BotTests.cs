/*
 * Drives the bot's AI in battle scenes from Scenes.Battle and checks the result. EngineHost.Frame
 * runs one update and EngineHost.Run runs a span of seconds. The tests then read which Tactic
 * components are enabled, what AIBot.targetFinding holds, and the positions and health that
 * follow. Each test places the main player, bots and resources by hand, so the checks rest on the
 * distances set here. Through EngineTest every test starts a fresh run with seed 1, and AssertNear
 * compares vectors within a tolerance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BotTests : EngineTest
{
    // Job: searching, then the nearest thing in sight becomes the target
    [Fact]
    public void SearchesThenTakesTheNearestInSight()
    {
        // The tests index bots and resources up to these two counts; for example, Battle(2, 2)
        // gives bots[1] and resources[1].
        BattleScene scene = Scenes.Battle(1, 1);
        EngineHost.Frame();
        Transform player = scene.game.GetMainPlayer().transform, resource = scene.resources[0].transform;
        // One object goes 100 units below the origin and one 100 units above, so that, as the
        // checks after the 30-second run expect, the bot finds nothing while it searches.
        player.position = new Vector3(0f, -100f, 0f);
        resource.position = new Vector3(0f, 100f, 0f);
        AIBot bot = scene.bots[0].GetComponent<AIBot>();
        EngineHost.Frame();
        // The heading is read before the search so the check after it can show that searching
        // turned the bot.
        float heading = bot.transform.eulerAngles.z;
        EngineHost.Run(30f);
        Assert.True(bot.GetComponent<Tactic_FindTarget>().enabled);
        Assert.Null(bot.targetFinding);
        Assert.NotEqual(heading, bot.transform.eulerAngles.z);
        // The resource sits 5 units away and the player 4, so the player is the nearest, and one
        // frame is enough for it to become the target and end the search.
        resource.position = bot.transform.position + new Vector3(5f, 0f, 0f);
        player.position = bot.transform.position + new Vector3(0f, -4f, 0f);
        EngineHost.Frame();
        Assert.Same(player, bot.targetFinding);
        Assert.False(bot.GetComponent<Tactic_FindTarget>().enabled);
    }

    // Job: fighting (Rotate, then Stay), the chase, then searching again
    [Fact]
    public void FightsChasesThenSearchesAgain()
    {
        BattleScene scene = Scenes.Battle(1, 0);
        Transform bot = scene.bots[0].transform;
        // The bot starts 8 units up; the checks below treat the main player as sitting at the
        // origin, so the bot begins 8 units from it.
        bot.position = new Vector3(0f, 8f, 0f);
        AIBot ai = bot.GetComponent<AIBot>();
        Tactic_Rotate rotate = bot.GetComponent<Tactic_Rotate>();
        Tactic_Persecution chase = bot.GetComponent<Tactic_Persecution>();
        EngineHost.Run(1.1f);
        Player player = scene.game.GetMainPlayer();
        Assert.Same(player.transform, ai.targetFinding);
        Assert.True(rotate.enabled);
        Vector3 from = bot.position;
        EngineHost.Run(1.5f);
        // The distance from the origin stays the same while the bot moves over a unit, so it
        // circles the player at radius 8; bot.up along minus its position means it faces the
        // player.
        Assert.Equal(from.magnitude, bot.position.magnitude, 3);
        Assert.True((bot.position - from).magnitude > 1f);
        AssertNear(-bot.position.normalized, bot.up);
        Assert.Equal(90f, player.Health, 0);

        // Moves the player 13 units from the bot along the line through the origin, which is
        // expected to start the chase while Rotate stays on.
        player.transform.position = bot.position - bot.position.normalized * 13f;
        EngineHost.Run(1f);
        Assert.True(chase.enabled && rotate.enabled);
        EngineHost.Run(2f);
        Assert.Equal(80f, player.Health, 0);
        // After three more seconds without catching the player the bot gives up: chase and rotate
        // are off, search is back on and the target is cleared.
        EngineHost.Run(3f);
        Assert.True(!chase.enabled && !rotate.enabled && bot.GetComponent<Tactic_FindTarget>().enabled && ai.targetFinding == null);

        // On finding the player again at 13 units the bot is expected to choose Stay, holding its
        // place while taking between 4.9 and 5 health from the player in one second.
        EngineHost.Run(1.5f);
        Assert.Same(player.transform, ai.targetFinding);
        Assert.True(bot.GetComponent<Tactic_Stay>().enabled);
        from = bot.position;
        float health = player.Health;
        EngineHost.Run(1f);
        Assert.Equal(from, bot.position);
        Assert.InRange(health - player.Health, 4.9f, 5f);
    }

    // Job: fleeing the nearest tank while facing and firing at the target
    [Fact]
    public void RunsAwayWhileFiringAtTheTarget()
    {
        BattleScene scene = Scenes.Battle(1, 1);
        Player bot = scene.bots[0];
        AIBot ai = bot.GetComponent<AIBot>();
        Transform resource = scene.resources[0].transform;
        bot.transform.position = new Vector3(0f, 8f, 0f);
        // The target is set by hand and health dropped to 5, which is expected to switch the bot
        // to RunAway within 2.5 seconds while it keeps this target.
        ai.targetFinding = resource;
        bot.Health = 5f;
        EngineHost.Run(2.5f);
        Assert.True(bot.GetComponent<Tactic_RunAway>().enabled);
        Assert.Same(resource, ai.targetFinding);
        Vector3 at = bot.transform.position;
        // The bot flees straight up along x = 0, away from the origin, covering between half a
        // unit and two units.
        Assert.True(at.x == 0f && at.y > 8.5f && at.y < 10f);
        // The cast to Vector2 drops z before normalizing, so facing is compared in the plane: the
        // bot must look at the resource even while it runs.
        AssertNear(((Vector2)(resource.position - at)).normalized, bot.transform.up);
        Assert.True(scene.resources[0].Health < 50f);
    }

    // Job: striking back; a null or gone attacker changes nothing
    [Fact]
    public void StrikesBackAtWhoeverHitsIt()
    {
        BattleScene scene = Scenes.Battle(2, 0);
        Player bot = scene.bots[0], gone = scene.bots[1];
        AIBot ai = bot.GetComponent<AIBot>();
        // Destroying the second bot and running half a second makes the reference passed below a
        // gone object.
        Object.Destroy(gone.gameObject);
        EngineHost.Run(0.5f);
        // None of these three attackers may become the target: null, the destroyed bot, and a
        // Player under the first manager. The bot is still searching afterwards.
        bot.OnAttack.Invoke(null);
        bot.OnAttack.Invoke(gone);
        bot.OnAttack.Invoke(scene.managers[0].transform.GetChild(1).GetComponent<Player>());
        Assert.True(ai.targetFinding == null && bot.GetComponent<Tactic_FindTarget>().enabled);
        Player player = scene.game.GetMainPlayer();
        player.transform.position = bot.transform.position + new Vector3(1f, 0f, 0f);
        EngineHost.Frame();
        Assert.Same(player.transform, ai.targetFinding);
        Assert.False(bot.GetComponent<Tactic_FindTarget>().enabled);
        Assert.Equal(35f, bot.Health, 0);
    }

    // Rule: what the bot sees, by kind and sight radius
    [Fact]
    public void SeesOnlyActiveObjectsOfTheKindsAskedWithinSight()
    {
        BattleScene scene = Scenes.Battle(2, 2);
        EngineHost.Frame();
        AIBot bot = scene.bots[0].GetComponent<AIBot>();
        GameObject player = scene.game.GetMainPlayer().gameObject, other = scene.bots[1].gameObject, near = scene.resources[0].gameObject;
        bot.transform.position = new Vector3(20f, 0f, 0f);
        player.transform.position = new Vector3(28f, 0f, 0f);
        other.transform.position = new Vector3(20f, 12f, 0f);
        near.transform.position = new Vector3(20f, -5f, 0f);
        // At 12.1 units this resource is out of sight, while the bot at 12 units is seen, so the
        // sight radius lies between the two.
        scene.resources[1].transform.position = new Vector3(20f, -12.1f, 0f);
        // Both of these objects stand one unit from the bot, yet no expected list contains them.
        scene.botGroups[1].GetChild(0).position = scene.managers[0].transform.GetChild(1).position = new Vector3(21f, 0f, 0f);
        // The list starts out holding near, and near appears only once in the result, so
        // FillListWhichSee replaces the list's contents rather than adding to them.
        List<GameObject> seen = new List<GameObject> { near };
        // The flags pick the kinds: the first gives the main player, the second resources and the
        // third other bots, and the result keeps that order.
        bot.FillListWhichSee(seen, true, true, true);
        Assert.Equal(new[] { player, near, other }, seen);
        bot.FillListWhichSee(seen, true, false, false);
        Assert.Equal(new[] { player }, seen);
        bot.FillListWhichSee(seen, false, true, false);
        Assert.Equal(new[] { near }, seen);
        // With the player and the other bot inactive, ISeeSomePlayer must report none even though
        // both are in range.
        player.SetActive(false);
        other.SetActive(false);
        Assert.False(bot.ISeeSomePlayer());
        Assert.Null(bot.GetNearest(new List<GameObject>()));
    }

    // Rule: a target in view is there, active and within the distance
    [Fact]
    public void KeepsInViewOnlyAnActiveTargetWithinTheDistance()
    {
        BattleScene scene = Scenes.Battle(1, 1);
        EngineHost.Frame();
        AIBot bot = scene.bots[0].GetComponent<AIBot>();
        Transform resource = scene.resources[0].transform;
        resource.position = new Vector3(26f, 0f, 5f);
        // The default check passes here but fails at 11.9. At x = 34 it fails by default but
        // passes at 20, so for the same target the distance argument decides.
        Assert.True(bot.StayOnDistanceView(resource));
        Assert.False(bot.StayOnDistanceView(resource, 11.9f));
        resource.position = new Vector3(34f, 0f, 0f);
        Assert.False(bot.StayOnDistanceView(resource));
        Assert.True(bot.StayOnDistanceView(resource, 20f));
        resource.gameObject.SetActive(false);
        Assert.False(bot.StayOnDistanceView(resource, 20f));
        resource.gameObject.SetActive(true);
        // Object.Destroy takes effect after the frame, after which the Transform compares as null
        // in Unity and the check fails.
        Object.Destroy(resource.gameObject);
        EngineHost.Frame();
        Assert.False(bot.StayOnDistanceView(resource, 20f));
    }

    // Rule: random points fill the field and stay inside it
    [Fact]
    public void RandomPointsStayInsideTheField()
    {
        BattleField field = Scenes.Battle(1, 0).field;
        // A field centred on (100, 50, 3) with size 10 by 4 must give x in 100 ± 5 and y in 50 ±
        // 2, so size is the full width and height around the position; z stays 3.
        field.transform.position = new Vector3(100f, 50f, 3f);
        field.size = new Vector2(10f, 4f);
        Vector2 min = new Vector2(1000f, 1000f), max = Vector2.zero;
        for (int i = 0; i < 1000; i++)
        {
            Vector3 p = field.GetRandomPoint();
            Assert.Equal(3f, p.z);
            Assert.InRange(p.x, 95f, 105f);
            Assert.InRange(p.y, 48f, 52f);
            min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
            max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
        }
        // After 1000 samples the extremes must come within 0.1 of the corners, so the points reach
        // the edges.
        AssertNear(new Vector2(95f, 48f), min, 0.1f);
        AssertNear(new Vector2(105f, 52f), max, 0.1f);
    }

    private static void AssertNear(Vector2 expected, Vector2 actual, float within = 1e-3f)
    {
        // Passes when the vectors differ by less than within, which is 1e-3 by default, and
        // otherwise reports both values.
        Assert.True((expected - actual).magnitude < within, expected + " != " + actual);
    }
}
