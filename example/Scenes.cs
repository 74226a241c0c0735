// The engine's part of the start: builds the two scenes' objects as the scenes hold them, under an
// inactive root with their fields set, then activates the root, as a scene load does.
using System.Collections.Generic;
using ObleRex.Shooter.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Type = System.Type;

/// <summary>
/// Handles to the menu objects that Scenes.Menu builds, kept so that Program can read and click
/// them.
/// </summary>
public class MenuScene
{
    public SortMM sortMM;
    public CharChoose charChoose;
    public MainMenu mainMenu;
    public List<UITank> cards = new List<UITank>();
    public ShopUI shop;
    public List<ShopItem> items = new List<ShopItem>();
    public UINotification notification;
    public NotificationDebug notificationDebug;
    public AppInfo appInfo;
    public SharingUI sharing;
}

/// <summary>
/// Handles to the battle objects that Scenes.Battle builds.
/// </summary>
public class BattleScene
{
    public Game game;
    /// <summary>
    /// One ManagerMainPlayer per character, each holding ModelCount inactive tank models.
    /// </summary>
    public ManagerMainPlayer[] managers = new ManagerMainPlayer[2];
    /// <summary>
    /// One parent per character, holding that character's bots.
    /// </summary>
    public Transform[] botGroups = new Transform[2];
    // The chosen character's bots.
    public List<Player> bots = new List<Player>();
    public List<ResourceBase> resources = new List<ResourceBase>();
    public BattleField field;
    public EventTrigger panelTouch;
    public Chat chat;
    public PerformancePanel performancePanel;
    public LevelPanel levelPanel;
    public GameMenu gameMenu;
    public ManagerAchivment managerAchivment;
    public AppInfo appInfo;
    public PoolGameObjects bullets;
    public PoolGameObjects poolExplosion;
    public PoolGameObjects poolTrack;
    public Transform canvas;
    public GameObject informationPanel;
}

public static class Scenes
{
    // Models under each ManagerMainPlayer: 0 to 4 by level, 15 and 16 the exclusive tanks.
    public const int ModelCount = 17;

    public static MenuScene Menu()
    {
        MenuScene scene = new MenuScene();
        // Every object below goes under this inactive root, so no component starts before all
        // fields are set.
        Transform root = Root("Menu");
        Transform canvas = Add("Canvas", root, typeof(RectTransform), typeof(Canvas)).transform;
        scene.appInfo = AppInfo(root);
        Notifications notifications = Add("Notifications", root, typeof(Notifications)).GetComponent<Notifications>();
        notifications.delay = 600;
        notifications.title = "The battle is waiting";

        scene.mainMenu = Add("MainMenu", canvas, typeof(MainMenu), typeof(SortMM)).GetComponent<MainMenu>();
        // SortMM sits on the same object as MainMenu, so it is fetched from there.
        scene.sortMM = scene.mainMenu.GetComponent<SortMM>();
        scene.sortMM.playButtonToCharPanel = Add("PlayButton", canvas);
        scene.sortMM.logo = Add("Logo", canvas, typeof(Image));
        scene.sortMM.settingButton = Add("SettingButton", canvas, typeof(Button));
        scene.sortMM.backToMM = Add("BackButton", canvas, typeof(Button));
        scene.charChoose = Add("CharPanel", canvas, typeof(CharChoose)).GetComponent<CharChoose>();
        // The panel that SortMM toggles is the CharChoose object itself, so Program's activeSelf
        // check reads the panel's real state.
        scene.sortMM.charPanel = scene.charChoose.gameObject;

        Transform tanks = Add("Tanks", canvas, typeof(RectTransform)).transform;
        // One selection frame is shared by all three cards.
        RectTransform select = (RectTransform)Add("Select", canvas, typeof(RectTransform), typeof(Image)).transform;
        // The first card is unlocked with no in-app id. The exclusive cards are locked, their ids
        // match the ShopItem ids below, and their indices are the exclusive models 15 and 16.
        scene.cards.Add(Card("Card", tanks, select, scene, false, string.Empty, 0));
        scene.cards.Add(Card("CardExclusive1", tanks, select, scene, true, "Tank1", 15));
        scene.cards.Add(Card("CardExclusive2", tanks, select, scene, true, "Tank2", 16));
        scene.cards[0].isSelected = true;

        scene.shop = Add("Shop", canvas, typeof(RectTransform), typeof(ShopUI)).GetComponent<ShopUI>();
        // One ShopItem for each exclusive tank id used by the cards.
        foreach (string id in new string[] { "Tank1", "Tank2" })
        {
            ShopItem item = Add(id, scene.shop.transform, typeof(ShopItem)).GetComponent<ShopItem>();
            item.id = id;
            scene.items.Add(item);
        }

        scene.notification = Add("Notification", canvas, typeof(RectTransform), typeof(UINotification)).GetComponent<UINotification>();
        scene.notification.icon = Add("Icon", scene.notification.transform, typeof(Image)).GetComponent<Image>();
        scene.notification.text = Add("Text", scene.notification.transform, typeof(Text)).GetComponent<Text>();
        scene.notificationDebug = Add("NotificationDebug", canvas, typeof(NotificationDebug)).GetComponent<NotificationDebug>();
        scene.notificationDebug.icon = new Sprite();

        scene.sharing = Add("Sharing", canvas, typeof(SharingUI)).GetComponent<SharingUI>();
        scene.sharing.window = Add("ShareWindow", scene.sharing.transform, typeof(Canvas)).GetComponent<Canvas>();
        scene.sharing.titleText = Add("Title", scene.sharing.window.transform, typeof(Text)).GetComponent<Text>();
        // The share window starts hidden.
        scene.sharing.window.gameObject.SetActive(false);

        // In Unity, components added under an inactive root wait until activation to run Awake, so
        // they start with every field above already set.
        root.gameObject.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Builds one card with its level text, buttons, shared selection frame and lock data, plus a
    /// model list of ModelCount images, all of them inactive.
    /// </summary>
    private static UITank Card(string name, Transform parent, RectTransform select, MenuScene scene, bool locked, string inAppID, int indexBuyTank)
    {
        UITank card = Add(name, parent, typeof(RectTransform), typeof(UITank)).GetComponent<UITank>();
        card.textLevl = Add("Level", card.transform, typeof(Text)).GetComponent<Text>();
        card.btnShop = Add("ShopButton", card.transform, typeof(Button));
        card.openItem = Add("Open", card.transform);
        card.btnLvlUp = Add("LevelUpButton", card.transform, typeof(Button)).GetComponent<Button>();
        card.rectransformSelect = select;
        card.mainMenu = scene.mainMenu;
        card.isLockItem = locked;
        card.inAppID = inAppID;
        card.indexBuyTank = indexBuyTank;
        card.managerMainPlayer = Add("Models", card.transform, typeof(ManagerMainPlayer)).GetComponent<ManagerMainPlayer>();
        for (int i = 0; i < ModelCount; i++)
        {
            Add("Model" + i, card.managerMainPlayer.transform, typeof(Image)).SetActive(false);
        }
        return card;
    }

    /// <summary>
    /// The build order matters: the camera, canvas, prefabs and pools come first, because the tanks
    /// and resources take references to them. After that come the core, field, both characters'
    /// models and bots, resources and UI. The root is activated last.
    /// </summary>
    public static BattleScene Battle(int botsPerGroup = 4, int resources = 3)
    {
        BattleScene scene = new BattleScene();
        Transform root = Root("Battle");
        GameObject camera = Add("Main Camera", root, typeof(Camera));
        // The tag lets Camera.main, used by Program.Aim, find this camera.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // A half-height of 15 units shows y from -15 to 15, which holds the bots' ring of radius
        // 14.
        camera.GetComponent<Camera>().orthographicSize = 15f;
        scene.canvas = Add("Canvas", root, typeof(RectTransform), typeof(Canvas)).transform;
        scene.appInfo = AppInfo(root);
        scene.managerAchivment = Add("ManagerAchivment", root, typeof(ManagerAchivment)).GetComponent<ManagerAchivment>();

        // The prefabs that the scripts instantiate; a pooled object's prefab is kept inactive.
        scene.informationPanel = EngineHost.Prefab("InformationPanel", typeof(RectTransform), typeof(SliderHealthPlayer));
        scene.informationPanel.GetComponent<SliderHealthPlayer>().delta = new Vector3(0f, 40f, 0f);
        Add("Health", scene.informationPanel.transform, typeof(RectTransform), typeof(Slider));
        Add("Name", scene.informationPanel.transform, typeof(RectTransform), typeof(Text));
        GameObject bullet = EngineHost.Prefab("Bullet", typeof(Rigidbody2D), typeof(Collider2D), typeof(Bullet));
        // The bullet prefab's own tag.
        bullet.tag = "Bullet";
        bullet.GetComponent<Collider2D>().radius = 0.15f;
        bullet.SetActive(false);
        GameObject explosion = EngineHost.Prefab("Explosion");
        explosion.SetActive(false);
        GameObject track = EngineHost.Prefab("Track");
        track.SetActive(false);
        // Chat.AddLine finds this Text with GetComponentInChildren, which also searches the root
        // object itself.
        GameObject chatLine = EngineHost.Prefab("ChatLine", typeof(RectTransform), typeof(Text), typeof(DelChattext));

        scene.bullets = Pool("PoolBullets", root, bullet);
        scene.poolExplosion = Pool("PoolExplosion", root, explosion);
        scene.poolTrack = Pool("PoolTrack", root, track);

        // Game and MyGameControl share one object; MyGameControl gets the managers and bot groups
        // below.
        GameObject core = Add("Core", root, typeof(Game), typeof(MyGameControl));
        scene.game = core.GetComponent<Game>();
        MyGameControl control = core.GetComponent<MyGameControl>();
        scene.field = Add("Field", root, typeof(BattleField)).GetComponent<BattleField>();
        // BattleField halves Range(-40, 40), so random points fall between -20 and 20 on each axis
        // around the field's position.
        scene.field.size = new Vector2(40f, 40f);

        for (int character = 0; character < 2; character++)
        {
            ManagerMainPlayer manager = Add("ManagerMainPlayer" + (character + 1), root, typeof(ManagerMainPlayer)).GetComponent<ManagerMainPlayer>();
            for (int i = 0; i < ModelCount; i++)
            {
                // Models carry the "Player" tag, which AIBot's search for players looks for.
                Player model = Tank("Tank" + i, "Player", manager.transform, Vector3.zero, scene, typeof(UserInputController), typeof(MetersCount));
                // Health and damage grow with the model index up to 5. Model 0 gets 100 health and
                // 10 damage, model 3 gets 160 and 16, and models from 5 on, including 15 and 16,
                // get 200 and 20.
                model.maxHealth = 100f + 20f * Mathf.Min(i, 5);
                model.bulletDamage = 10f + 2f * Mathf.Min(i, 5);
                UserInputController input = model.GetComponent<UserInputController>();
                // The tank's gun points along its up, as the bots' tanks do.
                input.lookAtDelta = -90f;
                input.speedAngle = 360f;
                input.speed = 10f;
                // Every model starts inactive.
                model.gameObject.SetActive(false);
            }
            scene.managers[character] = manager;

            Transform bots = Add("Bots" + (character + 1), root).transform;
            for (int i = 0; i < botsPerGroup; i++)
            {
                // The bots are spaced evenly on a circle of radius 14 around the origin. With 4
                // bots, the angles 0, 90, 180 and 270 degrees put them near (14, 0), (0, 14),
                // (-14, 0) and (0, -14). Both groups use the same spots.
                float angle = 2f * Mathf.PI * i / botsPerGroup;
                Player bot = Tank("Bot" + (i + 1), "Bot", bots, new Vector3(14f * (float)System.Math.Cos(angle), 14f * (float)System.Math.Sin(angle), 0f), scene,
                    typeof(Tactic_FindTarget), typeof(Tactic_Persecution), typeof(Tactic_Rotate), typeof(Tactic_Stay), typeof(Tactic_RunAway), typeof(AIBot));
                // Bots are weaker than any model: 40 health and 5 damage. They see 12 units, so
                // from 14 units out they do not see the origin.
                bot.maxHealth = 40f;
                bot.bulletDamage = 5f;
                bot.speedReload = 1f;
                bot.radiuseWhichSee = 12f;
                bot.GetComponent<AIBot>().field = scene.field;
                bot.GetComponent<Tactic_FindTarget>().speed = 2f;
                bot.GetComponent<Tactic_Persecution>().maxDistance = 20f;
                bot.GetComponent<Tactic_Persecution>().minTime = 3f;
                bot.GetComponent<Tactic_Persecution>().maxTime = 8f;
                bot.GetComponent<Tactic_Rotate>().speedRoration = 20f;
                // AIBot picks a tactic only when all five are off, so starting them disabled lets
                // it switch one on by itself: FindTarget first, while it has no target.
                foreach (MonoBehaviour tactic in new MonoBehaviour[] { bot.GetComponent<Tactic_FindTarget>(), bot.GetComponent<Tactic_Persecution>(),
                    bot.GetComponent<Tactic_Rotate>(), bot.GetComponent<Tactic_Stay>(), bot.GetComponent<Tactic_RunAway>() })
                {
                    tactic.enabled = false;
                }
            }
            scene.botGroups[character] = bots;
        }
        control.managerMainPlayer_1 = scene.managers[0];
        control.managerMainPlayer_2 = scene.managers[1];
        control.trManagerBots_1 = scene.botGroups[0];
        control.trManagerBots_2 = scene.botGroups[1];

        // The resources sit in a row at y = 7, spaced 8 apart from x = -8; with 3 resources that
        // is -8, 0 and 8. Their tag matches what AIBot searches for.
        for (int i = 0; i < resources; i++)
        {
            GameObject resource = Add("Resource" + (i + 1), root, typeof(Collider2D), typeof(ResourceBase));
            resource.tag = "Resource";
            resource.transform.position = new Vector3(-8f + 8f * i, 7f, 0f);
            resource.GetComponent<Collider2D>().radius = 0.8f;
            ResourceBase resourceBase = resource.GetComponent<ResourceBase>();
            resourceBase.poolExplosion = scene.poolExplosion;
            resourceBase.poolTrack = scene.poolTrack;
            resourceBase.paretnUIForSlider = scene.canvas;
            resourceBase.maxHealth = 50f;
            resourceBase.sliderHealth = Add("Health", resource.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            scene.resources.Add(resourceBase);
        }

        // Down, up and drag; ManagerMainPlayer wires them to the player's tank.
        scene.panelTouch = Add("PanelTouch", scene.canvas, typeof(RectTransform), typeof(EventTrigger)).GetComponent<EventTrigger>();
        // The order fixes the indices: PointerDown is 0, PointerUp is 1 and Drag is 2.
        foreach (EventTriggerType type in new EventTriggerType[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.Drag })
        {
            scene.panelTouch.triggers.Add(new EventTrigger.Entry { eventID = type });
        }

        GameObject chat = Add("Chat", scene.canvas, typeof(RectTransform), typeof(Chat));
        // This tag marks the object that Chat's doc names as the kill feed.
        chat.tag = "Chat";
        scene.chat = chat.GetComponent<Chat>();
        scene.chat.prefabLine = chatLine;

        scene.performancePanel = Add("PerformancePanel", scene.canvas, typeof(PerformancePanel)).GetComponent<PerformancePanel>();
        scene.performancePanel.game = scene.game;
        scene.performancePanel.goPanel = Add("Panel", scene.performancePanel.transform, typeof(RectTransform));
        // Each row's name is also its PlayerPrefs key, and these five names all differ.
        scene.performancePanel.regenHealth = Characteristic("RegenHealth", scene.performancePanel);
        scene.performancePanel.maxHealth = Characteristic("MaxHealth", scene.performancePanel);
        scene.performancePanel.gunDamage = Characteristic("GunDamage", scene.performancePanel);
        scene.performancePanel.reload = Characteristic("Reload", scene.performancePanel);
        scene.performancePanel.bodyDamage = Characteristic("BodyDamage", scene.performancePanel);
        scene.game.performancePanel = scene.performancePanel;

        scene.levelPanel = Add("LevelPanel", scene.canvas, typeof(LevelPanel)).GetComponent<LevelPanel>();
        scene.levelPanel.animator = Add("Animation", scene.levelPanel.transform, typeof(Animator)).GetComponent<Animator>();
        scene.levelPanel.text = Add("Text", scene.levelPanel.transform, typeof(Text)).GetComponent<Text>();

        scene.gameMenu = Add("GameMenu", scene.canvas, typeof(GameMenu)).GetComponent<GameMenu>();
        scene.gameMenu.game = scene.game;
        scene.gameMenu.panelEnd = Add("EndPanel", scene.gameMenu.transform, typeof(RectTransform));
        scene.gameMenu.textEnd = Add("Text", scene.gameMenu.panelEnd.transform, typeof(Text)).GetComponent<Text>();
        // The end panel starts hidden; Program reads its text once the game is over.
        scene.gameMenu.panelEnd.SetActive(false);

        root.gameObject.SetActive(true);
        // This method never sets game.trManagerBots itself, so it is read only after the root is
        // active.
        scene.bots.AddRange(scene.game.trManagerBots.GetComponentsInChildren<Player>());
        return scene;
    }

    /// <summary>
    /// The shared build for player models and bots: a body, a collider, a Player with the scene's
    /// pools and prefabs, the given extra components, and a Gun child.
    /// </summary>
    private static Player Tank(string name, string tag, Transform parent, Vector3 position, BattleScene scene, params Type[] components)
    {
        GameObject tank = Add(name, parent, typeof(Rigidbody2D), typeof(Collider2D), typeof(Player));
        tank.tag = tag;
        tank.transform.position = position;
        tank.GetComponent<Rigidbody2D>().drag = 3f;
        tank.GetComponent<Collider2D>().radius = 0.6f;
        Player player = tank.GetComponent<Player>();
        player.poolExplosion = scene.poolExplosion;
        player.poolTrack = scene.poolTrack;
        player.paretnUIForSlider = scene.canvas;
        player.gPrefab_InformationPanel = scene.informationPanel;
        player.speedBullet = 12f;
        foreach (Type type in components)
        {
            tank.AddComponent(type);
        }
        Gun gun = Add("Gun", tank.transform, typeof(Gun)).GetComponent<Gun>();
        // The gun sits 0.8 units along the tank's up. A bullet of radius 0.15 placed there starts
        // 0.65 from the centre, beyond the tank's 0.6 collider.
        gun.transform.localPosition = new Vector3(0f, 0.8f, 0f);
        gun.bullets = scene.bullets;
        gun.countShot = 1;
        return player;
    }

    private static Characteristic Characteristic(string name, PerformancePanel panel)
    {
        Characteristic row = Add(name, panel.goPanel.transform, typeof(Characteristic), typeof(Button)).GetComponent<Characteristic>();
        row.performancePanel = panel;
        // The row's button calls OnClick_Plus, which saves the point and tells the panel.
        row.GetComponent<Button>().onClick.AddListener(row.OnClick_Plus);
        return row;
    }

    private static PoolGameObjects Pool(string name, Transform root, GameObject prefab)
    {
        PoolGameObjects pool = Add(name, root, typeof(PoolGameObjects)).GetComponent<PoolGameObjects>();
        // Each pool copies this prefab; the prefabs for bullets, explosions and tracks are set
        // inactive above.
        pool.goPrefab = prefab;
        return pool;
    }

    private static AppInfo AppInfo(Transform root)
    {
        AppInfo appInfo = Add("AppInfo", root, typeof(AppInfo)).GetComponent<AppInfo>();
        // The reminder texts, one of which each notification carries.
        appInfo.notifications = new string[] { "Your tank is waiting for you", "The bots are back on the field", "Come and level up your tank" };
        return appInfo;
    }

    /// <summary>
    /// Created inactive, so everything added under it waits for activation.
    /// </summary>
    private static Transform Root(string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        return root.transform;
    }

    private static GameObject Add(string name, Transform parent, params Type[] components)
    {
        return EngineHost.Add(name, parent, components);
    }
}
