// A level scene: the board read from levels.txt, the outside frame, the monster's five positions,
// the boy, the camera, GameManager, ButtonCanvas with its panels, the plane, the loot box and Rewards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Blocks use layer 8 and tiles layer 9, and the masks below combine the two. Layer 2 is used
    /// for triggers.
    /// </summary>
    const int BlockLayer = 8, TileLayer = 9, IgnoreRaycast = 2;

    /// <summary>The grid and tile settings of a level in levels.txt.</summary>
    static (List<string> rows, Dictionary<char, string[]> fields) Board(string level)
    {
        var rows = new List<string>();
        var fields = new Dictionary<char, string[]>();
        bool inLevel = false;
        // The file is read from the application's base directory on every call.
        foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.txt")))
        {
            if (line.StartsWith("#")) continue;
            // A "level" header turns reading on only for the matching name and off for every other
            // name, so a section runs until the next header.
            if (line.StartsWith("level ")) inLevel = line.Substring(6).Trim() == level;
            else if (inLevel && line.Contains(' ')) fields[line[0]] = line.Substring(2).Split(' ');
            else if (inLevel && line.Length > 0) rows.Add(line);
        }
        // Inside the section, a line with a space names tile settings: its first character is the
        // tile key and the words after the second character are field names, with a later line for
        // the same key replacing the earlier one. Any other non-empty line is a grid row, so rows
        // cannot contain spaces. An unknown level returns no rows, and rows.Max in Level then
        // throws.
        return (rows, fields);
    }

    static GameObject Box(string name, float x, float y, float width, float height, string tag, int layer, bool trigger)
    {
        var go = Obj(name, x: x, y: y, tag: tag, layer: layer);
        var box = Add<BoxCollider2D>(go);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Prefab(string name) => Engine.Prefab(Obj(name));

    static void Level(string level)
    {
        var (rows, fields) = Board(level);
        // Width is the longest row, so shorter rows just leave their right ends empty.
        int width = rows.Max(r => r.Length), height = rows.Count;
        // The centre of the cells: a width of 5 gives columns 0 to 4 and a midX of 2.
        float midX = (width - 1) / 2f, midY = (height - 1) / 2f;

        var camera = MainCamera(midX, midY);
        var view = Add<BoxCollider2D>(camera);
        // The camera sits at the board centre, and this trigger covers exactly the board's width
        // by height.
        view.size = new Vector2(width, height);
        view.isTrigger = true;
        Add<CameraShake>(camera);
        Add<Camera>(Obj("GUICamera", tag: "GUICamera"));

        var manager = Obj("GameManager", tag: "GameController");
        Add<Fading>(manager).fadeOutTexture = new Texture2D { name = "Black" };
        Add<AudioSource>(manager);
        var game = Add<GameManager>(manager);
        game.fireworks = Prefab("Fireworks");
        game.fireworkSound = Sound("Firework");

        // The level's boy is tagged "Boy"; the panel boys made by PanelBoy are not.
        var boy = Boy(-3, -1, true);
        var bubble = Obj("SpeechBubble", boy);
        Add<SpeechBubble>(boy).speechBubble = bubble;

        var monster = Obj("Monster", x: 0, y: 0);
        Add<Animator>(monster);
        // Five spots lie outside the board. For a 5 by 4 board they are (7,4), (-5,4), (-5,5),
        // (-4,-5) and (6,-5).
        var spots = new[] { (width + 2f, height + 0f), (-5f, height + 0f), (-5f, height + 1f), (-4f, -5f), (width + 1f, -5f) };
        var monsterPositions = spots.Select((p, i) =>
        {
            var spot = Box("MonsterPosition" + i, p.Item1, p.Item2, 1, 1, "Untagged", IgnoreRaycast, true);
            // SetParent keeps the world position here, and the monster sits at the origin, so the
            // spot stays where Box put it.
            spot.transform.SetParent(monster.transform);
            Add<TriggerAnimation>(spot).triggerName = "Eat";
            return spot.transform;
        }).ToArray();

        // Four triggers, two cells past the outer columns and rows (x = -2 and width + 1, y = -2
        // and height + 1). They are four cells longer than the board, so their ends overlap at the
        // corners.
        foreach (var (name, x, y, w, h) in new[] {
            ("OutsideRight", width + 1f, midY, 1f, height + 4f), ("OutsideLeft", -2f, midY, 1f, height + 4f),
            ("OutsideTop", midX, height + 1f, width + 4f, 1f), ("OutsideBottom", midX, -2f, width + 4f, 1f) })
        {
            var frame = Box(name, x, y, w, h, "Outside", IgnoreRaycast, true);
            Add<AudioSource>(frame).clip = Sound("Whoosh");
            Add<OutsideSound>(frame);
        }

        // One prefab of each is shared by every block and teleport.
        var hitPoof = Prefab("HitPoof");
        var burst = Prefab("BurstDeath");
        var rotateSprite = Prefab("RotateSprite");
        Add<SpriteRenderer>(rotateSprite).sprite = Art("Rotate");
        var teleports = new Dictionary<char, Teleport>();
        for (int row = 0; row < height; row++)
            for (int col = 0; col < rows[row].Length; col++)
            {
                char c = rows[row][col];
                // Rows are flipped so that row 0 is at the top: with a height of 4, row 0 is at y
                // 3 and the last row at y 0.
                float x = col, y = height - 1 - row;
                // Only '.' and uppercase letters get a Stand, so each block starts on one. Bounce,
                // magnet and teleport cells do not.
                if (c == '.' || char.IsUpper(c)) Box("Stand", x, y, 0.2f, 0.2f, "Stand", IgnoreRaycast, true);
                if (char.IsUpper(c))
                {
                    // Each block is named by its letter and has a solid collider on the block
                    // layer, so two blocks given the same letter share a name.
                    var block = Box(c.ToString(), x, y, 0.8f, 0.8f, "Player", BlockLayer, false);
                    Add<Rigidbody2D>(block);
                    Add<AudioSource>(block);
                    var face = Obj("Face", block);
                    Add<SpriteRenderer>(face).sprite = Art("Block");
                    Add<Animator>(face);
                    Add<RotationOnMovement>(face);
                    var player = Add<PlayerController>(block);
                    player.monsterPositions = monsterPositions;
                    player.hitPoof = hitPoof;
                    player.burstDeath = burst;
                    player.horizontalSnapTimer = 0.3f;
                    (player.onMove, player.onCollision, player.onOutside, player.onNo, player.onBounce, player.onTeleport) =
                        (Sound("Move"), Sound("Collision"), Sound("Outside"), Sound("No"), Sound("Bounce"), Sound("Teleport"));
                    (player.boyHeadButt, player.boySmash, player.onBoyHit) = (Sound("HeadButt"), Sound("Smash"), Sound("BoyHit"));
                    Add<ObjectPositionCheck>(block).playerLayerMask = (1 << BlockLayer) | (1 << TileLayer);
                }
                else if (c == 'o') Box("Bounce", x, y, 0.8f, 0.8f, "Bounce", TileLayer, true);
                else if (c == 'm') Set(Add<Magnet>(Box("Magnet", x, y, 0.8f, 0.8f, "Magnet", TileLayer, false)), fields, c);
                else if (char.IsDigit(c))
                {
                    var tile = Obj("Teleport" + c, x: x, y: y, tag: "Teleport", layer: TileLayer);
                    var capsule = Add<CapsuleCollider2D>(tile);
                    capsule.size = new Vector2(0.8f, 0.8f);
                    capsule.isTrigger = true;
                    var particles = Obj("Particles", tile);
                    Add<ParticleSystem>(particles);
                    Add<ParticleBhasm>(particles);
                    var teleport = Add<Teleport>(tile);
                    teleport.playerMask = (1 << BlockLayer) | (1 << TileLayer);
                    teleport.rotateSprite = rotateSprite;
                    Set(teleport, fields, c);
                    // A repeated digit replaces the earlier teleport here, and the earlier one is
                    // never given a target.
                    teleports[c] = teleport;
                }
            }
        foreach (var pair in teleports)
            pair.Value.teleportTarget = teleports[(char)((pair.Key - '1' ^ 1) + '1')].transform;

        // The plane starts inactive above the board. width / 2 is integer division, so a width of
        // 5 puts it at x 2.
        var plane = Obj("Plane", x: width / 2, y: height + 0.5f, active: false);
        Add<AudioSource>(plane).clip = Sound("Plane");
        var bomber = Add<LevelClearPowerUp>(plane);
        bomber.spawnPoint = Obj("SpawnPoint", plane).transform;
        var bomb = Box("Bomb", 0, 0, 0.3f, 0.3f, "Fire", IgnoreRaycast, true);
        // The bomb template falls at 8 units a second as a trigger tagged "Fire" and is kept
        // outside the scene as a prefab.
        Add<Rigidbody2D>(bomb).velocity = new Vector2(0, -8);
        bomber.bombs = new[] { Engine.Prefab(bomb) };
        bomber.smoke = Prefab("Smoke");
        bomber.interval = 0.4f;
        bomber.smokeInterval = 0.3f;

        Add<Rewards>(Obj("Rewards"));
        // Built last, since the canvas needs the plane made above.
        ButtonCanvas(plane);
    }

    static void Set(Component script, Dictionary<char, string[]> fields, char tile)
    {
        // Every field listed for the tile is set to true by reflection; a tile with no settings
        // line sets nothing. A name that matches no public field gives null from GetField and
        // throws, and so does a field that is not a bool.
        foreach (var field in fields.TryGetValue(tile, out var names) ? names : new string[0])
            script.GetType().GetField(field).SetValue(script, true);
    }

    static void ButtonCanvas(GameObject plane)
    {
        var canvas = Obj("ButtonCanvas", tag: "ButtonCanvas");
        Add<Canvas>(canvas);
        Add<AudioSource>(canvas);
        var buttons = Add<ButtonCanvas>(canvas);
        var stars = Add<CollectibleManager>(canvas);
        var spoon = Add<Spoonfeeding>(canvas);
        buttons.plane = plane;
        buttons.onClick = Sound("Click");
        (buttons.muted, buttons.unMuted) = (Art("Muted"), Art("Unmuted"));
        // No black panels, as an empty array.
        buttons.blackPanels = new Image[0];
        buttons.timerBar = Add<Image>(Obj("TimerBar", canvas));
        buttons.timeText = Label("Time", canvas, "TIME: 0");
        buttons.levelNumber = new[] { Label("LevelNumber", canvas) };
        buttons.totalStarsDisplay = Label("TotalStars", canvas);
        Add<CollectibleRotate>(Obj("StarIcon", canvas));
        // Three bar stars that all start with StarOn, with starOff kept apart for switching.
        stars.starsBar = Enumerable.Range(1, 3).Select(i => Add<Image>(Obj("BarStar" + i, canvas))).ToArray();
        foreach (var star in stars.starsBar) star.sprite = Art("StarOn");
        stars.starOff = Art("StarOff");
        stars.particles = Prefab("StarParticles");
        (stars.oneStarSound, stars.twoStarSound, stars.threeStarSound, stars.noStarSound, stars.onWin) =
            (Sound("OneStar"), Sound("TwoStars"), Sound("ThreeStars"), Sound("NoStar"), Sound("Win"));

        buttons.pauseButton = Btn("Pause", canvas, buttons.Pause).gameObject;
        buttons.pausePanel = Obj("PausePanel", canvas);
        Btn("Resume", buttons.pausePanel, buttons.Resume);
        buttons.restartButton = Btn("Restart", buttons.pausePanel, buttons.Restart).gameObject;
        Btn("LevelSelection", buttons.pausePanel, buttons.LevelSelection);
        PanelBoy(buttons.pausePanel).pause = true;

        var win = buttons.winPanel = Obj("WinPanel", canvas);
        stars.winaS = Add<AudioSource>(win);
        // Obj's x of i - 2 places the three win stars at -1, 0 and 1.
        stars.stars = Enumerable.Range(1, 3).Select(i => Add<Animator>(Obj("WinStar" + i, win, i - 2))).ToArray();
        Btn("NextLevel", win, buttons.NextLevel);
        Btn("Restart", win, buttons.Restart);
        Btn("LevelSelection", win, buttons.LevelSelection);
        Btn("MainMenu", win, buttons.GameOverMainMenu);
        buttons.storeButton = Btn("StoreScene", win, buttons.Store);
        Add<Animator>(buttons.storeButton.gameObject);
        PanelBoy(win).win = true;

        // Each help panel starts hidden and gets its own CloseHelp button.
        GameObject Help(string name)
        {
            var panel = Obj(name, canvas, active: false);
            Btn("CloseHelp", panel, buttons.CloseHelp);
            return panel;
        }
        (buttons.helpPanel, buttons.helpPanel2, buttons.helpPanel3) = (Help("HelpPanel"), Help("HelpPanel2"), Help("HelpPanel3"));

        buttons.planePowerUpButton = Btn("PlanePowerUp", canvas, buttons.PlanePowerUp);
        Add<Animator>(buttons.planePowerUpButton.gameObject);
        Label("Count", buttons.planePowerUpButton.gameObject);
        Btn("VideoToNextLevel", canvas, buttons.VideoToNextLevel);
        Btn("Hint", canvas, buttons.HintOn);
        buttons.hint = Obj("HintArrow", canvas);
        buttons.spinStoreButton = Btn("SpinStore", canvas, buttons.SpinStore);
        Add<Animator>(buttons.spinStoreButton.gameObject);
        buttons.spinStoreTicketNo = Obj("TicketCount", buttons.spinStoreButton.gameObject);
        buttons.spinStoreTicketNoText = Label("Number", buttons.spinStoreTicketNo);
        var muteImage = Add<Image>(Obj("Mute", canvas));
        buttons.muteButton = Add<Button>(muteImage.gameObject);
        // Mute is wired by hand, not through Btn, so that the handler gets this button's own
        // image.
        buttons.muteButton.onClick.AddListener(() => buttons.Mute(muteImage));
        // The blocking layer is made before the store so that StorePanel starts the store hidden
        // and closes both through SettingsClose.
        buttons.blockingLayer = Block(canvas);
        buttons.store = StorePanel(canvas, buttons.blockingLayer);
        Btn("OpenStore", canvas, buttons.OpenStore);
        spoon.instructionAnim = Add<Animator>(Obj("Instruction", canvas));

        var loot = buttons.lootBoxPanel = Obj("LootBoxPanel", canvas);
        var box = Obj("LootBox", loot);
        Add<Image>(box).sprite = Art("LootBox");
        Add<AudioSource>(box);
        var lootBox = Add<LootBox>(box);
        Add<Button>(box).onClick.AddListener(lootBox.OnClickEvent);
        // Both loots start inactive under the box.
        lootBox.loots = new[] { Obj("TwoStars", box, active: false), Obj("Ticket", box, active: false) };
        lootBox.confetti = Prefab("Confetti");
        (lootBox.spawn1, lootBox.spawn2, lootBox.spawn3, lootBox.spawn4) = (Spot("Spawn1", box), Spot("Spawn2", box), Spot("Spawn3", box), Spot("Spawn4", box));
        lootBox.lid = Obj("Lid", box);
        lootBox.particles = Obj("Particles", box, active: false);
        var sparks = Add<DeactivateObjectsAuto>(lootBox.particles);
        sparks.soundsNeeded = true;
        sparks.boxOpenSound = Sound("BoxOpen");
        lootBox.winPanelAnim = Add<Animator>(loot);
        (lootBox.boxOpening, lootBox.boxOpened) = (Sound("BoxOpening"), Sound("BoxOpened"));
        Btn("LootBoxDone", loot, buttons.LootBoxDone);
    }

    static Transform Spot(string name, GameObject parent) => Obj(name, parent).transform;
}
