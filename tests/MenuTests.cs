/*
 * Checks the menu scene: SortMM's panel switches, CharChoose, the tank cards and the shop behind
 * them, in-game notifications, Android reminders and the spinner that lifts the pause. Choices,
 * purchases and XP are read back through PlayerPrefs and carry across EngineHost.UnloadScene
 * within a test. The card and shop tests rely on this to check a second scene. Shown lists which
 * of a card's model children are active, which is how the tests tell the tank model a card
 * displays.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
    // Main menu panels: SortMM's start, ToCharMenu and ToMMenu; CharChoose stores the choice.
    [Fact]
    public void MainMenuSwitchesPanelsAndStoresCharacter()
    {
        MenuScene menu = Scenes.Menu();
        EngineHost.Frame();
        SortMM mm = menu.sortMM;
        // The character panel and its back button show only in the character menu; the play
        // button, logo and settings button show only outside it.
        void Check(bool charMenu)
        {
            Assert.Equal(charMenu, mm.charPanel.activeSelf);
            Assert.Equal(charMenu, mm.backToMM.activeSelf);
            Assert.All(new[] { mm.playButtonToCharPanel, mm.logo, mm.settingButton }, go => Assert.Equal(!charMenu, go.activeSelf));
        }
        Check(false);
        mm.ToCharMenu();
        Check(true);
        mm.ToMMenu();
        Check(false);
        mm.ToCharMenu();
        // Choosing a character stores its number under CharNumber and closes the character panel.
        menu.charChoose.ChooseCharTwo();
        Assert.Equal(2, PlayerPrefs.GetInt("CharNumber"));
        Assert.False(mm.charPanel.activeSelf);
        mm.ToCharMenu();
        menu.charChoose.ChooseCharOne();
        Assert.Equal(1, PlayerPrefs.GetInt("CharNumber"));
        Assert.False(mm.charPanel.activeSelf);
    }

    // Tank cards: level text, the level's model, one selected card, clicks, level-up and share.
    [Fact]
    public void CardsShowLevelAndModelAndKeepOneSelected()
    {
        // With 111 XP the open card reads level 10, and the other two read 99.
        AchievementsManager.AddXP(111);
        // Selection is stored under the card's name plus Selected, so this key makes the second
        // card start selected.
        PlayerPrefs.SetInt("CardExclusive1Selected", 1);
        MenuScene menu = Scenes.Menu();
        EngineHost.Frame();
        UITank open = menu.cards[0], locked = menu.cards[1];
        Assert.Equal(new[] { "Level: 10", "Level: 99", "Level: 99" }, menu.cards.ConvertAll(card => card.textLevl.text));
        Assert.All(menu.cards, card => Assert.Equal(new[] { 2 }, Shown(card)));
        Assert.Equal(new[] { 0, 1, 0 }, menu.cards.ConvertAll(card => PlayerPrefs.GetInt(card.name + "Selected")));

        PlayerPrefs.SetInt("TankSelected", 15);
        // Clicking the open card moves the selection to it, deletes TankSelected and leaves the
        // shop shut.
        open.OnClick_Panel();
        Assert.False(PlayerPrefs.HasKey("TankSelected"));
        Assert.Equal(new[] { 1, 0, 0 }, menu.cards.ConvertAll(card => PlayerPrefs.GetInt(card.name + "Selected")));
        Assert.False(menu.shop.gameObject.activeSelf);

        // A locked card opens the shop instead and leaves the selection where it was.
        locked.OnClick_Panel();
        Assert.True(menu.shop.gameObject.activeSelf);
        Assert.True(open.IsSelect);
        menu.shop.Hide();
        // Level-up on this card opens the shop, unlike on the bought card below, where it leaves
        // the shop shut.
        open.OnClick_LevelUp();
        Assert.True(menu.shop.gameObject.activeSelf);

        open.OnClick_Sharing();
        Assert.True(menu.sharing.window.gameObject.activeSelf);
        Assert.EndsWith(" №3", menu.sharing.titleText.text);

        // XP carries into the new scene, which shows level 10 again, now in Russian.
        EngineHost.UnloadScene();
        Application.systemLanguage = SystemLanguage.Russian;
        menu = Scenes.Menu();
        EngineHost.Frame();
        Assert.Equal("Уровень: 10", menu.cards[0].textLevl.text);
    }

    // The shop: opened by its buttons; an unpaid purchase changes nothing, a paid one opens the
    // Tank1 card only, and it stays open in a new scene, where Tank2 is bought.
    [Fact]
    public void ShopOpensAndOnlyPaidPurchaseOpensItsCard()
    {
        // Requests is static, so it is cleared first and counts only this test's purchases.
        Store.Billing.Requests.Clear();
        MenuScene menu = Scenes.Menu();
        EngineHost.Frame();
        Assert.False(menu.shop.gameObject.activeSelf);
        menu.mainMenu.ShopButton_OnClick();
        Assert.True(menu.shop.gameObject.activeSelf);
        menu.shop.Hide();
        menu.notificationDebug.OpenShop();
        Assert.True(menu.shop.gameObject.activeSelf);

        UITank tank1 = menu.cards[1], tank2 = menu.cards[2];
        // While unpaid, Tank1 is still requested, but the card stays locked with its shop button
        // on and model 0 shown.
        menu.items[0].OnClick_Buy();
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { "Tank1" }, Store.Billing.Requests);
        Assert.False(tank1.IsBuyItem);
        Assert.True(tank1.btnShop.activeSelf);
        Assert.False(tank1.openItem.activeSelf);
        Assert.Equal(new[] { 0 }, Shown(tank1));

        Store.Billing.Paid = true;
        // Once paid, buying opens Tank1 and no other card, and 0.3 seconds later Tank1 shows model
        // 15.
        menu.items[0].OnClick_Buy();
        Assert.True(tank1.IsBuyItem);
        Assert.False(tank1.btnShop.activeSelf);
        Assert.True(tank1.openItem.activeSelf);
        Assert.False(tank2.IsBuyItem);
        Assert.True(tank2.btnShop.activeSelf);
        Assert.False(menu.cards[0].IsBuyItem);
        EngineHost.Run(0.3f);
        Assert.Equal(new[] { 15 }, Shown(tank1));
        Assert.Equal(new[] { 0 }, Shown(tank2));

        menu.shop.Hide();
        // On the bought card level-up leaves the shop shut, and selecting the card stores 15 under
        // TankSelected.
        tank1.OnClick_LevelUp();
        Assert.False(menu.shop.gameObject.activeSelf);
        tank1.OnClick_Panel();
        Assert.Equal(15, PlayerPrefs.GetInt("TankSelected"));
        Assert.True(tank1.IsSelect);
        Assert.False(menu.cards[0].IsSelect);

        // A new scene at the top level: the card opens again and hides its level-up button.
        EngineHost.UnloadScene();
        // In a fresh scene with 1000000 XP, Tank1 is still open with model 15 and its level-up
        // button hidden, while the locked Tank2 keeps both buttons.
        AchievementsManager.AddXP(1000000);
        menu = Scenes.Menu();
        EngineHost.Run(0.3f);
        tank1 = menu.cards[1];
        Assert.True(tank1.openItem.activeSelf);
        Assert.False(tank1.btnShop.activeSelf);
        Assert.Equal(new[] { 15 }, Shown(tank1));
        Assert.False(tank1.btnLvlUp.gameObject.activeSelf);
        Assert.True(menu.cards[2].btnShop.activeSelf);
        Assert.True(menu.cards[2].btnLvlUp.gameObject.activeSelf);
        menu.mainMenu.ShopButton_OnClick();
        Assert.True(menu.shop.gameObject.activeSelf);
        // Paid is still true from above, since the base constructor resets it only when a test
        // starts, so buying the second item opens Tank2's card.
        menu.items[1].OnClick_Buy();
        Assert.True(menu.cards[2].openItem.activeSelf);
    }

    // In-game notifications: six presets; time 0 stays until a click, the flag closes on click.
    [Fact]
    public void NotificationPresetsPlaceAndSizeTheSameNotification()
    {
        MenuScene menu = Scenes.Menu();
        EngineHost.Frame();
        UINotification note = menu.notification;
        NotificationDebug debug = menu.notificationDebug;
        Assert.False(note.gameObject.activeSelf);
        // The presets run top, middle and bottom, each small and then big.
        System.Action[] buttons = { debug.TopSmall, debug.TopBig, debug.MiddleSmall, debug.MiddleBig, debug.BottomSmall, debug.BottomBig };
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i]();
            Assert.Equal("Test notification", note.text.text);
            Assert.Same(debug.icon, note.icon.sprite);
            // i/2 picks the row, with y 400, 0 or −400, and i%2 picks the scale, 1 or 1.5.
            // MiddleBig, with i = 3, gives y 0 and scale 1.5.
            Assert.Equal(new Vector3(0f, 400f * (1 - i / 2), 0f), note.transform.localPosition);
            Assert.Equal(Vector3.one * (i % 2 == 0 ? 1f : 1.5f), note.transform.localScale);
            // Three seconds later the notification is still shown, since these presets wait for a
            // click.
            EngineHost.Run(3f);
            Assert.True(note.gameObject.activeSelf);
            note.OnClick_Notification();
            Assert.False(note.gameObject.activeSelf);
        }

        int clicks = 0;
        // With time 1 and the flag false, a click runs the callback once but leaves the
        // notification shown until it hides on its own between 0.9 and 1.1 seconds.
        UINotification.ShowNotification(debug.icon, "Hi", 1f, false, () => clicks++, UINotificationParameters.MiddleSmall);
        note.OnClick_Notification();
        Assert.Equal(1, clicks);
        EngineHost.Run(0.9f);
        Assert.True(note.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(note.gameObject.activeSelf);
    }

    // Reminders: ids 1 to 3 after delay, 2·delay and 3·delay on Android; none elsewhere.
    [Fact]
    public void RemindersAreScheduledOnAndroidOnly()
    {
        // Schedule is static, so it is cleared before each scene and its count comes from that
        // scene alone.
        LocalNotification.Schedule.Clear();
        Application.platform = RuntimePlatform.Android;
        MenuScene menu = Scenes.Menu();
        EngineHost.Frame();
        Assert.Equal(3, LocalNotification.Schedule.Count);
        for (int id = 1; id <= 3; id++)
        {
            // Reminder id is due 600·id seconds ahead, giving 600, 1200 and 1800, with a message
            // taken from appInfo.notifications.
            Assert.Equal(System.TimeSpan.FromSeconds(600 * id), LocalNotification.Schedule[id].delay);
            Assert.Equal("The battle is waiting", LocalNotification.Schedule[id].title);
            Assert.Contains(LocalNotification.Schedule[id].message, menu.appInfo.notifications);
        }

        EngineHost.UnloadScene();
        LocalNotification.Schedule.Clear();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.Menu();
        EngineHost.Frame();
        Assert.Empty(LocalNotification.Schedule);
    }

    // The spinner turns at speed degrees per second and keeps time running while shown, even under the pause,
    // which hiding it gives back.
    [Fact]
    public void SpinnerTurnsAndRunsTimeUnderThePause()
    {
        MenuScene menu = Scenes.Menu();
        // Adding the spinner while paused lifts the pause; hiding it brings the pause back, and
        // showing it again lifts a pause set afterwards within a frame.
        menu.appInfo.Pause = true;
        UIRotateSprite spinner = EngineHost.Add("Spinner", menu.mainMenu.transform, typeof(RectTransform), typeof(UIRotateSprite)).GetComponent<UIRotateSprite>();
        spinner.speed = new Vector3(0f, 0f, 45f);
        Assert.False(menu.appInfo.Pause);
        EngineHost.Run(1f);
        spinner.gameObject.SetActive(false);
        Assert.True(menu.appInfo.Pause);
        spinner.gameObject.SetActive(true);
        menu.appInfo.Pause = true;
        EngineHost.Frame();
        Assert.False(menu.appInfo.Pause);
        EngineHost.Run(1f);
        // Each one-second run turns the spinner 45 degrees, and the first turn is kept while it is
        // hidden, making 90 in all.
        Assert.Equal(90f, spinner.transform.eulerAngles.z, 3);
    }

    /// <summary>
    /// Returns the indices of the active children under the card's managerMainPlayer, such as [15]
    /// when only model 15 is shown.
    /// </summary>
    private static int[] Shown(UITank card)
    {
        List<int> shown = new List<int>();
        Transform models = card.managerMainPlayer.transform;
        for (int i = 0; i < models.childCount; i++)
        {
            if (models.GetChild(i).gameObject.activeSelf)
                shown.Add(i);
        }
        return shown.ToArray();
    }
}
