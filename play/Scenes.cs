// The scenes of the game, built in code as a scene's inspector would wire them: only the objects,
// components and field values that the scripts look up or read, with the clip of each AudioSource
// that a script plays without setting one. Art and sounds are blank placeholders with names;
// prefabs are objects kept outside the scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Set on the first Register call.
    /// </summary>
    static bool registered;

    /// <summary>The build list: ButtonCanvas's "buildIndex - 3" puts level "1" at index 4.</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        // The order fixes the build indices: MainMenu 0, LevelSelection 1, SpinWheel 2, Store 3,
        // levels "1" to "5" at 4 to 8, ThemeSelection 9 and Settings 10. For example, level "3" is
        // at 6, and 6 - 3 gives 3.
        SceneManager.AddToBuild("MainMenu", MainMenu);
        SceneManager.AddToBuild("LevelSelection", LevelSelection);
        SceneManager.AddToBuild("SpinWheel", SpinWheel);
        SceneManager.AddToBuild("Store", Store);
        // A foreach variable is new on each pass, so each entry builds its own level.
        foreach (var level in new[] { "1", "2", "3", "4", "5" }) SceneManager.AddToBuild(level, () => Level(level));
        SceneManager.AddToBuild("ThemeSelection", ThemeSelection);
        SceneManager.AddToBuild("Settings", Settings);
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0, bool active = true)
    {
        // Tag and layer are set when the object is made, before any component is added.
        var go = new GameObject(name) { tag = tag, layer = layer };
        // Passing false keeps the local values, so the x and y below are relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activity is set last; components added afterwards go onto an object that may already be
        // inactive.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();
    /// <summary>
    /// Each call makes a new object, so two calls with the same name give two distinct sprites or
    /// clips.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    static AudioClip Sound(string name) => new AudioClip { name = name };

    static Button Btn(string name, GameObject parent, UnityAction click, float x = 0)
    {
        var go = Obj(name, parent, x);
        // A button's image sprite is named after the button; callers replace it where the look
        // differs.
        Add<Image>(go).sprite = Art(name);
        var button = Add<Button>(go);
        button.onClick.AddListener(click);
        return button;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }

    /// <summary>A canvas object with its fade, its click sound and its script.</summary>
    static T Canvas<T>(string name, string tag = "Untagged") where T : MonoBehaviour, new()
    {
        var go = Obj(name, tag: tag);
        Add<Canvas>(go);
        // Every scene canvas gets the same fade texture name and a click clip on its AudioSource.
        Add<Fading>(go).fadeOutTexture = new Texture2D { name = "Black" };
        Add<AudioSource>(go).clip = Sound("Click");
        return Add<T>(go);
    }

    static GameObject MainCamera(float x = 0, float y = 0)
    {
        // The main camera is on layer 2, the same value Level.cs uses for triggers.
        var go = Obj("Main Camera", x: x, y: y, tag: "MainCamera", layer: 2);
        Add<Camera>(go);
        Add<AudioListener>(go);
        return go;
    }

    static GameObject Boy(float x, float y, bool animated)
    {
        var boy = Obj("Boy", x: x, y: y, tag: "Boy");
        Add<Animator>(boy);
        Add<AudioSource>(boy);
        if (animated) Add<BoyAnimation>(boy);
        return boy;
    }

    /// <summary>A panel's own boy, untagged, so that the level's boy is the one tagged "Boy".</summary>
    static BoyAnimation PanelBoy(GameObject panel)
    {
        // Placed three units to the left within its panel.
        var boy = Obj("Boy", panel, -3);
        Add<Animator>(boy);
        return Add<BoyAnimation>(boy);
    }

    /// <summary>The star packs under a Purchaser; a SettingsClose on the panel closes it with its block.</summary>
    static GameObject StorePanel(GameObject parent, GameObject block)
    {
        // Without a block, as in the Store scene, the panel is shown at once; with one it starts
        // hidden and gets SettingsClose.
        var panel = Obj("StorePanel", parent, active: block == null);
        Add<AudioSource>(panel).clip = Sound("Click");
        Add<Purchaser>(panel);
        if (block != null) Add<SettingsClose>(panel).block = block;
        // One TextMesh is shared by all four packs.
        var stars = Add<TextMesh>(Obj("StoreStars", panel));
        foreach (var amount in new[] { 50, 100, 150, 300 })
        {
            var pack = Obj("Pack" + amount, panel);
            Add<SpriteRenderer>(pack).sprite = Art("Pack" + amount);
            var buy = Add<BuyScript>(pack);
            // Each pack sets exactly one of the four amount flags.
            buy.fifty = amount == 50;
            buy.hundred = amount == 100;
            buy.hundredFifty = amount == 150;
            buy.threeHundred = amount == 300;
            buy.totalStars = stars;
        }
        return panel;
    }

    static GameObject Block(GameObject parent)
    {
        // Starts hidden; the scripts given it decide when it shows.
        var block = Obj("BlockingLayer", parent, active: false);
        Add<Image>(block);
        return block;
    }

    static void MainMenu()
    {
        MainCamera();
        var menu = Canvas<MainMenuCanvas>("MainMenuCanvas");
        var canvas = menu.gameObject;
        menu.onClick = Sound("Click");
        Btn("Play", canvas, menu.PlayMainMenu);
        Btn("Store", canvas, menu.Store);
        Btn("Settings", canvas, menu.Settings);
        Btn("SpinStore", canvas, menu.SpinStore);
        // The settings panel, store and quit panel all share this one block.
        menu.block = Block(canvas);
        menu.settings = Obj("SettingsPanel", canvas, active: false);
        Add<AudioSource>(menu.settings).clip = Sound("Click");
        Add<SettingsClose>(menu.settings).block = menu.block;
        var mute = Obj("MuteButton2", menu.settings);
        Add<SpriteRenderer>(mute);
        var muteButton = Add<MuteButton2>(mute);
        muteButton.muted = Art("Muted");
        muteButton.unMuted = Art("Unmuted");
        menu.store = StorePanel(canvas, menu.block);
        menu.quitPanel = Obj("QuitPanel", canvas, active: false);
        Add<AudioSource>(menu.quitPanel).clip = Sound("Click");
        PanelBoy(menu.quitPanel).quit = true;
        foreach (var answer in new[] { "Yes", "No" })
        {
            var quit = Add<QuitPanel>(Obj(answer, menu.quitPanel));
            // Yes and No are each a QuitPanel, with exactly one flag set on each.
            quit.yes = answer == "Yes";
            quit.no = answer == "No";
            quit.quitPanel = menu.quitPanel;
            quit.blockingLayer = menu.block;
        }
        var more = Obj("MoreGames", canvas);
        Add<SpriteRenderer>(more).sprite = Art("MoreGames");
        Add<SpriteChange>(more).pressedSprite = Art("MoreGamesPressed");
        Add<MoreGames>(more);
        Add<UnityAds>(Obj("UnityAds"));
        Add<GamePromoManager>(Obj("GamePromoManager"));
        Boy(-3, -2, true);
        var water = Obj("Water", y: -4);
        Add<SpriteRenderer>(water).sprite = Art("Water");
        var scroll = Add<WaterMainMenu>(water);
        scroll.scrollSpeed = 1;
        scroll.startPosition = new Vector3(-5, 0, 0);
        scroll.snapAfter = new Vector3(5, 0, 0);
    }

    static void LevelSelection()
    {
        MainCamera();
        var select = Canvas<LevelSelectionCanvas>("LevelSelectionCanvas");
        var canvas = select.gameObject;
        select.onClick = Sound("Click");
        select.totalStars = Label("TotalStars", canvas);
        // Range(2, 6) gives themes 2 to 7, so covers[0] is Theme2Cover.
        var covers = Enumerable.Range(2, 6).Select(t => Obj("Theme" + t + "Cover", canvas)).ToArray();
        (select.theme2, select.theme3, select.theme4, select.theme5, select.theme6, select.theme7) = (covers[0], covers[1], covers[2], covers[3], covers[4], covers[5]);
        var list = Obj("LevelList", canvas);
        Add<ScrollRect>(list);
        var content = Obj("Content", list);
        Add<RespectiveLevelSelection>(content);
        for (int theme = 1; theme <= 7; theme++) ThemeStars("Theme" + theme + "Stars", content, theme);
        for (int n = 1; n <= 5; n++)
        {
            // The loop variable n is one variable for the whole for loop, so each button needs
            // this copy. Capturing n would make every button load "6".
            string level = n.ToString();
            var button = Btn("Level" + level, content, () => select.LoadLevel(level));
            button.image.sprite = Art("Unlocked");
            Label("Number", button.gameObject, level);
            var stars = Add<StarsLevelSelection>(button.gameObject);
            // Here levelName is the number, while StarNumberLevelSelection below takes the string.
            stars.levelName = n;
            stars.starOn = Art("StarOn");
            stars.stars = Enumerable.Range(1, 3).Select(i => Add<Image>(Obj("Star" + i, button.gameObject))).ToArray();
            foreach (var star in stars.stars) star.sprite = Art("StarOff");
            var count = Obj("StarCount", button.gameObject);
            Add<Image>(count);
            var number = Add<StarNumberLevelSelection>(count);
            number.levelName = level;
            (number.noStar, number.oneStar, number.twoStar, number.threeStar) = (Art("NoStar"), Art("OneStar"), Art("TwoStars"), Art("ThreeStars"));
            // Level 1 has no LevelUnlock; every other level checks the level before it by name.
            if (n == 1) continue;
            var unlock = Add<LevelUnlock>(button.gameObject);
            unlock.previousLevelName = (n - 1).ToString();
            unlock.lockedSprite = Art("Locked");
            unlock.unLockedSprite = Art("Unlocked");
        }
        Btn("Back", canvas, select.MainMenu);
    }

    static void ThemeStars(string name, GameObject parent, int theme)
    {
        var go = Obj(name, parent);
        Label("Count", go);
        Add<StarNumberThemeSelection>(go).nameOfPlayerPrefs = "TotalStarsTheme" + theme;
    }

    static void ThemeSelection()
    {
        MainCamera();
        var themes = Canvas<ThemeCanvas>("ThemeCanvas");
        var canvas = themes.gameObject;
        themes.numberOfThemes = 8;
        themes.unlockedSprite = Art("Unlocked");
        (themes.onClick, themes.onSelect, themes.onClickingLocked) = (Sound("Click"), Sound("Select"), Sound("Locked"));
        themes.totalStars = Label("TotalStars", canvas);
        var strip = Obj("Themes", canvas);
        themes.themeParent = strip.transform;
        themes.themes = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            // Theme panels are spaced 639 units apart along the strip, and each one opens
            // LevelSelection.
            var panel = Btn("Theme" + (i + 1), strip, () => themes.ThemeSelection("LevelSelection"), i * 639);
            // Only the first theme can be pressed or shows its title.
            panel.interactable = i == 0;
            panel.image.sprite = Art(i == 0 ? "Unlocked" : "Locked");
            Label("Title", panel.gameObject, "Theme " + (i + 1)).enabled = i == 0;
            ThemeStars("Stars", panel.gameObject, i + 1);
            // Child 1 is the "Stars" object made just above, after the Title label at child 0, so
            // only the first theme shows its star count.
            panel.transform.GetChild(1).GetComponentInChildren<Text>().enabled = i == 0;
            themes.themes[i] = panel.transform;
        }
        themes.leftButton = Btn("Left", canvas, themes.LeftButton);
        themes.rightButton = Btn("Right", canvas, themes.RightButton);
        Btn("SpinStore", canvas, themes.SpinStore);
        Btn("Store", canvas, themes.Store);
        Btn("Back", canvas, themes.OnBack);
    }

    static void SpinWheel()
    {
        MainCamera();
        Boy(-3, -3, false);
        var parent = Obj("WheelParent");
        var wheelObject = Obj("Wheel", parent);
        Add<AudioSource>(wheelObject);
        var wheel = Add<SpinWheel>(wheelObject);
        wheel.spinTime = 7;
        wheel.spinSound = Sound("Spin");
        for (int k = 1; k <= 8; k++)
        {
            double angle = (k - 1) * Math.PI / 4;
            // Eight segments, 45 degrees apart on a radius of 2 and named 1 to 8, run clockwise
            // from the top: segment 1 at (0,2) and segment 3 at (2,0).
            var segment = Obj(k.ToString(), wheelObject, 2 * (float)Math.Sin(angle), 2 * (float)Math.Cos(angle));
            Add<BoxCollider2D>(segment).isTrigger = true;
        }
        var spin = Canvas<SpinWheelCanvas>("SpinWheelCanvas");
        var canvas = spin.gameObject;
        (spin.onClick, spin.starTransferSound) = (Sound("Click"), Sound("StarTransfer"));
        spin.spinWheel = wheelObject;
        spin.spinWheelParent = parent;
        // The pointer starts at (0,2), over segment 1, as a small trigger with a Rigidbody2D.
        var pointer = Obj("Pointer", y: 2);
        Add<AudioSource>(pointer);
        Add<Rigidbody2D>(pointer);
        var tip = Add<BoxCollider2D>(pointer);
        tip.size = new Vector2(0.4f, 0.4f);
        tip.isTrigger = true;
        var result = Add<Result>(pointer);
        result.spinWheel = wheel;
        // Each prize is a canvas label carrying a DeactivateObjectsAuto.
        GameObject Prize(string name, string text)
        {
            var label = Label(name, canvas, text);
            Add<DeactivateObjectsAuto>(label.gameObject);
            return label.gameObject;
        }
        result.oneStar = Prize("OneStar", "+1 star");
        result.fiveStars = Prize("FiveStars", "+5 stars");
        result.eightStars = Prize("EightStars", "+8 stars");
        result.ticket = Prize("Ticket", "+1 ticket");
        result.nothing = Prize("Nothing", "nothing");
        result.minus2 = Prize("Minus2", "-2 stars");
        result.minus5 = Prize("Minus5", "-5 stars");
        (result.goodSound, result.veryGoodSound, result.nothingSound) = (Sound("Good"), Sound("VeryGood"), Sound("Nothing"));
        (result.boyCool, result.boyAwesome) = (Sound("BoyCool"), Sound("BoyAwesome"));
        spin.resultScript = result;
        spin.starText = Label("Stars", canvas);
        spin.ticketText = Label("Tickets", canvas);
        Btn("Spin", canvas, spin.SpinTheWheel);
        spin.buyTicketButton = Btn("BuyTicket", canvas, spin.BuyTicket);
        spin.buyTicketAnim = Add<Animator>(spin.buyTicketButton.gameObject);
        Btn("Store", canvas, spin.Store);
        Btn("Back", canvas, spin.BackSpinTheWheel);
        spin.blockingLayer = Block(canvas);
        spin.storePanel = StorePanel(canvas, spin.blockingLayer);
        spin.helpPanel = Obj("HelpPanel", canvas, active: false);
        Btn("CloseHelp", spin.helpPanel, spin.CloseHelp);
    }

    static void Store()
    {
        MainCamera();
        var store = Canvas<StoreCanvas>("StoreCanvas");
        store.numberOfStars = Label("Stars", store.gameObject);
        Add<StoreTotalStars>(store.gameObject).text = Add<TextMesh>(Obj("TotalStars", store.gameObject));
        // Passing no block leaves the store panel visible and without SettingsClose.
        StorePanel(store.gameObject, null);
        Btn("Back", store.gameObject, store.OnBack);
    }

    static void Settings()
    {
        MainCamera();
        var settings = Canvas<SettingsCanvas>("SettingsCanvas");
        settings.volumeButton = Btn("Mute", settings.gameObject, settings.Mute);
        (settings.muted, settings.unmuted) = (Art("Muted"), Art("Unmuted"));
        Btn("Back", settings.gameObject, settings.Back);
    }
}
