/*
 * Exercises the leaderboard panel and its shares, the achievements window, the User and Users
 * records behind the list, and UIManager's window order. WriteTop writes a shuffled day list to a
 * JSON file and points LEADERBOARD_FILE at it. ShowBoard builds the panel and row prefabs with
 * EngineHost and opens the panel from the main menu. Rows reads the rows back as strings. The
 * expected rows depend on the player's XP from AchievementsManager.AddXP, whose calls add up
 * within a test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : EngineTest
{
    /// <summary>
    /// Expected start of each URL a Twitter share opens; the escaped message follows it.
    /// </summary>
    private const string Tweet = "https://twitter.com/intent/tweet?text=";

    // A day list of P1 to P101 (score 10·i, level i/10) in shuffled order.
    private static void WriteTop()
    {
        string path = Path.Combine(Path.GetTempPath(), "leaderboard.json");
        // 37 and 101 share no factor, so 37·k mod 101 visits 0 to 100 once each and the names
        // cover P1 to P101 once; k = 1 gives P38 and k = 3 gives P11. Level is i/10 in integer
        // division, so P6 has level 0 and P101 has score 1010 and level 10.
        File.WriteAllText(path, "{\"day\": [" + string.Join(", ", Enumerable.Range(0, 101).Select(k => 37 * k % 101 + 1)
            .Select(i => "{\"name\": \"P" + i + "\", \"score\": " + 10 * i + ", \"level\": " + i / 10 + "}")) + "]}");
        Environment.SetEnvironmentVariable("LEADERBOARD_FILE", path);
    }

    // The leaderboard's prefabs and list; the panel opened by the main menu's button.
    private static MultiplayerPanel ShowBoard(MenuScene scene)
    {
        WriteTop();
        GameObject panel = EngineHost.Prefab("MultiplayerPanel", typeof(Canvas), typeof(MultiplayerPanel), typeof(MultiplayerLeaderboard));
        // Rows reads the table's rows from the children of this Table object.
        panel.GetComponent<MultiplayerLeaderboard>().textTable = EngineHost.Add("Table", panel.transform);
        GameObject line = EngineHost.Prefab("LineLeaderBoard");
        // These three Text children give each row its three fields, which Rows joins with |.
        foreach (string name in new[] { "Nick", "Levels", "Score" })
        {
            EngineHost.Add(name, line.transform, typeof(Text));
        }
        // Only the Levels field gets an Image; the check on the ... row below expects it to be
        // off.
        line.transform.GetChild(1).gameObject.AddComponent<Image>();
        scene.mainMenu.LeaderboardButton_OnClick();
        return MultiplayerPanel.Instance;
    }

    private static string[] Rows(MultiplayerPanel panel)
    {
        Transform table = panel.GetComponent<MultiplayerLeaderboard>().textTable.transform;
        // Each row becomes its Text values joined with |, for example "3.P99|9|990".
        return Enumerable.Range(0, table.childCount).Select(i => string.Join("|", table.GetChild(i).GetComponentsInChildren<Text>().Select(t => t.text))).ToArray();
    }

    // Job 1: the menu's button opens the panel, which pauses, comes to the front and fills its rows, a new
    // player's at the lowest place shown; Escape, Close, CloseLeaderBoard close it and lift the pause.
    [Fact]
    public void LeaderboardShowsTopAndPlayerAndCloses()
    {
        MenuScene scene = Scenes.Menu();
        MultiplayerPanel panel = ShowBoard(scene);
        Assert.True(AppInfo.Instance.Pause);
        Assert.True(UIManager.isTopWindow(panel.GetComponent<Canvas>()));
        // With no XP the player stands at place 98 in red, with level 1 and score 0, where P4
        // would be, even though P3 and P2 below it score more. Only the last five rows are
        // compared.
        Assert.Equal(new[] { "96.P6|0|60", "97.P5|0|50", "<color=\"red\">98.Player</color>|<color=\"red\">1</color>|<color=\"red\">0</color>", "99.P3|0|30", "100.P2|0|20" },
            Rows(panel).Skip(4));
        panel.Close();
        EngineHost.Frame();
        Assert.Equal(1f, Time.timeScale);

        // At 500 XP the player ties P50 and takes its place, 52. The board then shows the top
        // three in lime, yellow and plain, a ... row, and two places on each side of the player.
        AchievementsManager.AddXP(500);
        scene.mainMenu.LeaderboardButton_OnClick();
        panel = MultiplayerPanel.Instance;
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[]
        {
            "<color=\"lime\">1.P101</color>|<color=\"lime\">10</color>|<color=\"lime\">1010</color>",
            "<color=\"yellow\">2.P100</color>|<color=\"yellow\">10</color>|<color=\"yellow\">1000</color>",
            "3.P99|9|990", "...||", "50.P52|5|520", "51.P51|5|510",
            "<color=\"red\">52.Player</color>|<color=\"red\">15</color>|<color=\"red\">500</color>",
            "53.P49|4|490", "54.P48|4|480"
        }, Rows(panel));
        Assert.False(panel.GetComponent<MultiplayerLeaderboard>().textTable.transform.GetChild(3).GetComponentInChildren<Image>().enabled);
        MultiplayerPanel.ShowLeaderboard();
        // Asking again while the panel is open keeps the same instance.
        Assert.Same(panel, MultiplayerPanel.Instance);

        // While the sharing window is open the first Escape leaves the panel open, and only after
        // sharing closes does Escape close it. panel == null relies on Unity's check for a
        // destroyed object.
        panel.Sharing();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(panel != null);
        SharingUI.Instance.Close();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(panel == null);

        MultiplayerPanel.ShowLeaderboard();
        // Close and CloseLeaderBoard both clear Instance after a frame, and closing brings
        // timeScale back to 1.
        MultiplayerPanel.Instance.Close();
        EngineHost.Frame();
        Assert.True(MultiplayerPanel.Instance == null);
        MultiplayerPanel.ShowLeaderboard();
        MultiplayerPanel.CloseLeaderBoard();
        EngineHost.Frame();
        Assert.True(MultiplayerPanel.Instance == null);
        Assert.Equal(1f, Time.timeScale);
    }

    // Job 2: the panel's and a card's shares; Facebook answers cancelled, Twitter opens a tweet.
    [Fact]
    public void SharingHandsScoreAndCardToFacebookAndTwitter()
    {
        MenuScene scene = Scenes.Menu();
        AchievementsManager.AddXP(500);
        ShowBoard(scene).Sharing();
        Assert.Equal("Your score 500", scene.sharing.titleText.text);
        scene.sharing.OnClick_Twitter();
        // The panel's share uses the player's score, and spaces in the tweet text are escaped as
        // %20.
        Assert.Equal(Tweet + "My%20score%20in%20this%20game%20500", EngineHost.OpenedURLs[0]);

        IShareResult facebook = null;
        bool twitter = false;
        // Facebook is expected to report a cancelled result, and the Twitter callback stays unset
        // until Twitter is clicked.
        scene.sharing.Show("T", "", "", "Hi", r => facebook = r, ok => twitter = ok);
        scene.sharing.OnClick_Facebook();
        Assert.True(facebook.Cancelled && !twitter);
        // A null Facebook callback doesn't stop the Twitter share from reporting success.
        scene.sharing.Show("T", "", "", "Hi", null, ok => twitter = ok);
        scene.sharing.OnClick_Twitter();
        Assert.True(twitter);

        scene.cards[0].OnClick_Sharing();
        string title = scene.sharing.titleText.text;
        Assert.EndsWith(" : №1", title);
        scene.sharing.OnClick_Facebook();
        scene.cards[0].OnClick_Sharing();
        scene.sharing.OnClick_Twitter();
        // Index 2 holds this share's URL, after those from the two Twitter clicks above; the
        // Facebook click opens none. The tweet text is the card's title, escaped.
        Assert.Equal(Tweet + Uri.EscapeDataString(title), EngineHost.OpenedURLs[2]);
    }

    // Job 3: the achievements window: the level and one localized line per achievement.
    [Fact]
    public void AchievementsWindowShowsLevelAndProgress()
    {
        // The language is set before the window is built, so its lines come out in Russian.
        Application.systemLanguage = SystemLanguage.Russian;
        AchievementsManager.AddXP(500);
        MultiplayerPanel panel = ShowBoard(Scenes.Menu());
        AchievementsUI ui = new GameObject("Profile", typeof(AchievementsUI)).GetComponent<AchievementsUI>();
        ui.window = EngineHost.Add("Window", ui.transform, typeof(Canvas)).GetComponent<Canvas>();
        ui.levelText = EngineHost.Add("Level", ui.window.transform, typeof(Text)).GetComponent<Text>();
        ui.content = EngineHost.Add("Content", ui.window.transform).transform;
        ui.linePrefab = EngineHost.Prefab("Line", typeof(Text)).GetComponent<Text>();
        ui.window.gameObject.SetActive(false);
        ManagerAchivment achievements = new GameObject("M", typeof(ManagerAchivment)).GetComponent<ManagerAchivment>();
        for (int i = 0; i < 5; i++)
        {
            // Five tanks, one upgrade and the first exclusive tank give the counts 5/20, 1/5 and
            // 1/1, and only the last is marked as received.
            achievements.OnTankBrought(true);
        }
        achievements.OnUpgradeTank();
        achievements.OnBuyExclusiveTank1();
        panel.AchievementsButton();
        Assert.True(UIManager.isTopWindow(ui.window));
        Assert.Equal("Уровень 17", ui.levelText.text);
        Assert.Equal(new[]
        {
            "Охотник на танки: Подбейте 20 танков 5/20 Не получено", "Собиратель: Соберите 10 ресурсов 0/10 Не получено",
            "Инженер: Улучшите танк до уровня 5 1/5 Не получено", "Эксклюзив I: Купите эксклюзивный танк 1 1/1 Получено",
            "Эксклюзив II: Купите эксклюзивный танк 2 0/1 Не получено", "Дальняя дорога: Проедьте 100 метров 0/100 Не получено"
        }, ui.content.GetComponentsInChildren<Text>().Select(t => t.text));
        // After 150 metres the drive line moves on to a goal of 1000, with 150 counted.
        achievements.OnDriveMeters(150);
        panel.AchievementsButton();
        EngineHost.Frame();
        // Opening again rebuilds the lines; once the frame has passed the old ones are gone,
        // leaving six rather than twelve.
        Assert.Equal(6, ui.content.childCount);
        Assert.Equal("Дальняя дорога: Проедьте 1000 метров 150/1000 Не получено", ui.content.GetChild(5).GetComponent<Text>().text);
    }

    // Job 4: User from values and from a parsed dictionary, validation, ToDictionary.
    [Fact]
    public void UserRecordsValidateAndConvert()
    {
        Func<string, object, object, Dictionary<string, object>> data = (n, score, level) => new Dictionary<string, object> { { "name", n }, { "score", score }, { "level", level } };
        User user = new User(data("Ann", 120L, 3L));
        // The dictionary constructor takes the numbers as long, while ToDictionary returns them as
        // int, since a boxed 120L wouldn't equal the expected boxed 120.
        Assert.Equal(data("Ann", 120, 3), user.ToDictionary());
        Assert.Equal(data("Bob", 0, 0), new User("Bob", 0, 0).ToDictionary());
        // An empty name, a negative score or a negative level throws, while zeros are accepted.
        Assert.Throws<Exception>(() => new User("", 1, 1));
        Assert.Throws<Exception>(() => new User("Ann", -1, 1));
        Assert.Throws<Exception>(() => new User("Ann", 1, -1));
        Assert.Throws<Exception>(() => new User(data("", 1L, 1L)));
        // ToDictionary's int values can't be read back as the long the dictionary constructor
        // expects, hence InvalidCastException.
        Assert.Throws<InvalidCastException>(() => new User(user.ToDictionary()));
    }

    // Users' order: the best hundred, index 99 first place, reloaded afresh; the player's index by score, within 2 to 97.
    [Fact]
    public void UsersKeepsBestHundredAndPlacesPlayerByScore()
    {
        WriteTop();
        // Loading twice still gives one hundred users, so each load replaces the list. P1, the
        // lowest of 101, drops out, leaving P2 to P101 from the lowest score up.
        Users.Instance.ChangeTop(Users.Period.DAY);
        Users.Instance.ChangeTop(Users.Period.DAY);
        Assert.Equal(Enumerable.Range(2, 100).Select(i => "P" + i), Users.Instance.currentUsers.Select(u => u.name));
        // Scores add up to 19, 504 and 1009. 504 is just above P50's 500 and gets P50's index, 48.
        // 19 lies below every user and 1009 between P100 and P101, yet their indices stay within 2
        // and 97.
        Assert.Equal(new[] { 2, 48, 97 }, new[] { 19, 485, 505 }.Select(xp =>
        {
            AchievementsManager.AddXP(xp);
            return Users.Instance.GetCurrentPositionRealPlayer();
        }).ToArray());
    }

    // UIManager: the last window brought to the front is on top, drawn highest; a destroyed one drops out.
    [Fact]
    public void UIManagerOrdersWindows()
    {
        Canvas[] c = new[] { "A", "B", "C" }.Select(n => new GameObject(n, typeof(Canvas)).GetComponent<Canvas>()).ToArray();
        foreach (Canvas canvas in c)
        {
            // Windows are numbered from 100 up in the order they were brought forward. After A, B,
            // C and then A again, B has 100, C 101 and A 102, so A is on top.
            UIManager.SetToFront(canvas);
        }
        UIManager.SetToFront(c[0]);
        Assert.Equal(new[] { 102, 100, 101 }, c.Select(x => x.sortingOrder));
        Assert.True(UIManager.isTopWindow(c[0]));
        GameObject.Destroy(c[1].gameObject);
        EngineHost.Frame();
        // With B destroyed and A removed, C is on top; bringing A forward again numbers only C and
        // A, as 100 and 101.
        UIManager.Remove(c[0]);
        Assert.True(UIManager.isTopWindow(c[2]));
        UIManager.SetToFront(c[0]);
        Assert.Equal(new[] { 101, 100 }, new[] { c[0].sortingOrder, c[2].sortingOrder });
    }
}
