/*
 * Plays levels and the menu scene through the GameTest helpers. Each test starts a scene, feeds it
 * swipes, clicks or keys, advances time with Wait, and then asserts on which objects exist,
 * animation and clip names, PlayerPrefs values, the current scene and text in Log. PlayerPrefs
 * carry over between Start calls within a test, so later steps rely on what earlier ones saved.
 * Win brings a level to its win panel so that a test can press the panel's buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level.</summary>
public class LevelTests : GameTest
{
    /// <summary>Wins the level by leaving one block: the win panel shows 1.5 s later.</summary>
    static void Win(string level)
    {
        Start(level);
        UnityEngine.Object.Destroy(Find("A"));
        // Two seconds is longer than the 1.5 s before the win panel shows, so callers can click
        // the panel's buttons straight after this returns.
        Wait(2);
    }

    /// <summary>
    /// In level 1 A's right side is blocked (RuleTests asserts a.freeRight is false), so A must
    /// stay at x 0 with the No animation and clip. B is free and must pass x 2 within 0.1 s.
    /// </summary>
    [Fact]
    public void ABlockMovesTheFreeWayAndABlockedWayPlaysNo()
    {
        Start("1");
        Swipe("A", 100, 0);
        Wait(0.5f);
        Assert.Equal("No", Anim("A"));
        Assert.Equal("No", Get<AudioSource>("A").clip.name);
        Assert.Equal(0, At("A").x, 3);
        // Level 1 must not play the Instruction animation after a blocked swipe, while the same
        // kind of swipe in level 4 must play it.
        Assert.Equal("", Anim("Instruction"));
        Swipe("B", 100, 0);
        Wait(0.1f);
        Assert.True(At("B").x > 2);
        Start("4");
        Swipe("A", 100, 0);
        Wait(0.1f);
        Assert.Equal("Instruction", Anim("Instruction"));
    }

    /// <summary>
    /// B swiped right in level 1 hits C. After 0.5 s the monster plays Eat and C has risen above y
    /// 0.5. By 2 s in all C is gone and B rests exactly at x 2.
    /// </summary>
    [Fact]
    public void AHitBlockGoesToTheMonsterAndAMissGoesBackWithASadBoy()
    {
        Start("1");
        Swipe("B", 100, 0);
        Wait(0.5f);
        Assert.Equal("Eat", Anim("Monster"));
        Assert.True(At("C").y > 0.5f);
        Wait(1.5f);
        Assert.Null(Find("C"));
        Assert.Equal(new Vector3(2, 0, 0), At("B"));
        // A swiped up misses and must be back at the origin after 1 s. Any of the three boy
        // reactions passes, so the assert does not fix which one plays.
        Swipe("A", 0, 100);
        Wait(1);
        Assert.Equal(Vector3.zero, At("A"));
        Assert.Contains(Anim("Boy"), new[] { "Sad", "Sad2", "DontDoThat" });
    }

    /// <summary>
    /// Four cases are checked in turn: in level 2 a swipe of B removes A within 3 s; in level 3 A
    /// removes B and keeps y 0; turning Teleport1 blocks A; in level 4 the magnet stops C.
    /// </summary>
    [Fact]
    public void TilesBounceTeleportTurnAndStopABlock()
    {
        Start("2");
        Swipe("B", 100, 0);
        Wait(3);
        Assert.Null(Find("A"));
        Assert.NotNull(Find("B"));
        Start("3");
        Swipe("A", 100, 0);
        Wait(3);
        Assert.Null(Find("B"));
        Assert.Equal(0, At("A").y, 3);
        Start("3");
        // One tap turns Teleport1 to 270 degrees, which closes its right entry, so A's swipe then
        // plays No.
        Click("Teleport1");
        Assert.Equal(270, Find("Teleport1").transform.eulerAngles.z, 1);
        Swipe("A", 100, 0);
        Wait(0.5f);
        Assert.Equal("No", Anim("A"));
        Start("4");
        Swipe("C", 0, -100);
        Wait(1);
        // C swiped down must stop at the magnet, between y 0.6 and 0.9, instead of leaving the
        // board.
        Assert.Equal("Magnet", Anim("C"));
        Assert.InRange(At("C").y, 0.6f, 0.9f);
    }

    /// <summary>
    /// Both blocks are cleared in level 1 within 4.5 s. The fireworks and the saved stars come
    /// before the win panel, which appears only 1.5 s later.
    /// </summary>
    [Fact]
    public void TheLastBlockWinsWithFireworksThenThePanelAndSavedStars()
    {
        Start("1");
        Swipe("B", 100, 0);
        Wait(2);
        Swipe("A", 100, 0);
        Wait(2.5f);
        Assert.NotNull(Find("Fireworks(Clone)"));
        Assert.Null(Find("WinPanel"));
        // All three counters read 3 because the level was won in well under 20 s, which RuleTests
        // shows gives three stars.
        Assert.Equal(3, Pref("1stars"));
        Assert.Equal(3, Pref("TotalStarsTheme1"));
        Assert.Equal(3, Pref("TotalStars"));
        Wait(1.5f);
        Assert.NotNull(Find("WinPanel"));
        // No object tagged Boy remains once the win panel is shown.
        Assert.Null(GameObject.FindGameObjectWithTag("Boy"));
        Assert.Equal("StarWin", Anim("WinStar3"));
        Assert.Equal("ThreeStars", Get<AudioSource>("ButtonCanvas").clip.name);
        Assert.Equal("Firework", Get<AudioSource>("GameManager").clip.name);
        Assert.Equal(1, Pref("1Complete"));
    }

    [Fact]
    public void TheHudCountsTimeTurnsBarStarsOffAndShowsLevelAndStars()
    {
        // TotalStars is set before the scene starts so that the HUD's "7" must come from
        // PlayerPrefs.
        PlayerPrefs.SetInt("TotalStars", 7);
        Start("2");
        Wait(1);
        Assert.Equal("TIME: 1", Get<Text>("Time").text);
        // After 1 s the bar has lost 1/60 of its fill, so a full bar spans 60 s.
        Assert.Equal(1 - 1 / 60f, Get<Image>("TimerBar").fillAmount, 2);
        Assert.Equal("2", Get<Text>("LevelNumber").text);
        Assert.Equal("7", Get<Text>("TotalStars").text);
        // Setting the star timer to 40.5 and running 0.1 s gives about 40.6 s, shown as "TIME:
        // 41". Past 40 s only one bar star stays on, which matches the one-star band in RuleTests.
        UnityEngine.Object.FindObjectOfType<ButtonCanvas>().timeCounterForStars = 40.5f;
        Wait(0.1f);
        Assert.Equal("TIME: 41", Get<Text>("Time").text);
        Assert.Equal(new[] { "StarOff", "StarOff", "StarOn" }, new[] { 1, 2, 3 }.Select(i => Get<Image>("BarStar" + i).sprite.name));
    }

    [Fact]
    public void ButtonsPauseRestartWithAdsAndLeaveTheLevel()
    {
        Start("2");
        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("PausePanel"));
        // Four restarts in a row must show exactly one rewarded video. Splitting Log on the phrase
        // gives one more piece than there are matches, so the count is Length - 1, e.g. two
        // matches give three pieces.
        for (int i = 0; i < 4; i++)
        {
            Click("Pause");
            Click("Restart");
            Wait(1);
            Assert.Equal("2", Scene);
        }
        Assert.Equal(1, Log.Split("showing 'rewardedVideo'").Length - 1);
        Click("Pause");
        Click("LevelSelection");
        Wait(1);
        // Leaving level 2 for level selection saves 2 as LevelView.
        Assert.Equal(2, PlayerPrefs.GetFloat("LevelView"));
        // With AdOnNext set to 2, NextLevel from the level 2 win panel loads level 3 and shows a
        // second rewarded video. Level 3 opens its help, so CloseHelp is clicked before the ad
        // count is checked.
        PlayerPrefs.SetInt("AdOnNext", 2);
        Win("2");
        Click("NextLevel");
        Wait(1);
        Assert.Equal("3", Scene);
        Click("CloseHelp");
        Assert.Equal(2, Log.Split("showing 'rewardedVideo'").Length - 1);
        // SpinStore is not interactable with no tickets. After Tickets is set to 1, the count text
        // and the button refresh within 0.1 s, and the button then loads the spin wheel.
        Assert.False(Get<Button>("SpinStore").interactable);
        PlayerPrefs.SetInt("Tickets", 1);
        Wait(0.1f);
        Assert.Equal("1", Find("TicketCount").GetComponentInChildren<Text>().text);
        Click("OpenStore");
        Assert.NotNull(Find("StorePanel"));
        Assert.NotNull(Find("BlockingLayer"));
        Click("SpinStore");
        Wait(1);
        Assert.Equal("SpinWheel", Scene);
        // Each pass wins level 2 again, because the button press leaves the level.
        foreach (var (button, scene) in new[] { ("MainMenu", "MainMenu"), ("StoreScene", "Store") })
        {
            Win("2");
            Click(button);
            Wait(0.1f);
            Assert.Equal(scene, Scene);
        }
    }

    /// <summary>
    /// Unlike the other tests, this one starts levels with Host.Start. Levels 1, 3 and 4 must each
    /// show their own help panel with Time.timeScale at 0 until CloseHelp is clicked, and level 2
    /// shows none.
    /// </summary>
    [Fact]
    public void Levels1To4OpenTheirHelpWithTimeStoppedAndLevel3GivesTwoPlanesOnce()
    {
        foreach (var (level, panel) in new[] { ("1", "HelpPanel"), ("3", "HelpPanel2"), ("4", "HelpPanel3") })
        {
            Host.Start(level);
            Assert.NotNull(Find(panel));
            Assert.Equal(0, Time.timeScale);
            Click("CloseHelp");
            Assert.Null(Find(panel));
            Assert.Equal(1, Time.timeScale);
        }
        // The first visit to level 3 granted two planes. After the count is reset to 0, a second
        // visit grants nothing, so the gift comes once.
        Assert.Equal(2, Pref("PlanePowerUp"));
        PlayerPrefs.SetInt("PlanePowerUp", 0);
        Host.Start("3");
        Assert.Equal(0, Pref("PlanePowerUp"));
        Host.Start("2");
        Assert.Null(Find("CloseHelp"));
    }

    [Fact]
    public void ThePlaneDropsBombsThatDestroyRestingBlocksOnceALevel()
    {
        // With one plane in store the button is interactable, and clicking it spends the plane at
        // once.
        PlayerPrefs.SetInt("PlanePowerUp", 1);
        Start("5");
        Assert.True(Get<Button>("PlanePowerUp").interactable);
        Click("PlanePowerUp");
        Assert.Equal(0, Pref("PlanePowerUp"));
        Assert.NotNull(Find("Plane"));
        // Within 1 s the bombs have destroyed B and E but not A, and left smoke and burst effects.
        Wait(1);
        Assert.Null(Find("B"));
        Assert.Null(Find("E"));
        Assert.NotNull(Find("A"));
        Assert.NotNull(Find("Smoke(Clone)"));
        Assert.NotNull(Find("BurstDeath(Clone)"));
        Wait(1.5f);
        Assert.Null(Find("Plane"));
        // Restocking a plane after the first run still leaves the button off, so only one plane
        // can be used per level.
        PlayerPrefs.SetInt("PlanePowerUp", 1);
        Wait(0.1f);
        Assert.False(Get<Button>("PlanePowerUp").interactable);
    }

    [Fact]
    public void AVideoGrantsAPlaneAndAHintRestartsTheLevelWithTheHintOnce()
    {
        // Level 2 shows no hint arrow until the Hint button is clicked.
        Start("2");
        Assert.Null(Find("HintArrow"));
        Click("VideoToNextLevel");
        Wait(0.1f);
        Assert.Equal(1, Pref("PlanePowerUp"));
        Click("Hint");
        Wait(1);
        // The video button and the hint each show one rewarded video, so the count is 2. The hint
        // restarts the level with the arrow shown.
        Assert.Equal(2, Log.Split("showing 'rewardedVideo'").Length - 1);
        Assert.NotNull(Find("HintArrow"));
        Click("Pause");
        Click("Restart");
        Wait(1);
        // A plain restart through the pause menu drops the arrow and keeps the plane the video
        // granted.
        Assert.Null(Find("HintArrow"));
        Assert.Equal(1, Pref("PlanePowerUp"));
    }

    [Fact]
    public void ThemeStarsEarnATicketAndALootBoxThatOpensOnTheThirdTap()
    {
        // Fifteen theme stars are enough for both prizes: the scene starts with one ticket granted
        // and the loot box panel open.
        PlayerPrefs.SetInt("TotalStarsTheme1", 15);
        Start("2");
        Assert.Equal(1, Pref("Tickets"));
        Click("LootBoxDone");
        Click("LootBox");
        Click("LootBox");
        Assert.NotNull(Find("LootBoxPanel"));
        Assert.Equal("Press2", Anim("LootBoxPanel"));
        // The third tap opens the box. Exactly one of TwoStars and Ticket appears: two stars take
        // TotalStars from 0 to 2, while a ticket takes Tickets from 1 to 2.
        Click("LootBox");
        Assert.Null(Find("Lid"));
        bool stars = Find("TwoStars") != null;
        Assert.NotEqual(stars, Find("Ticket") != null);
        Assert.Equal(stars ? 2 : 0, Pref("TotalStars"));
        Assert.Equal(stars ? 1 : 2, Pref("Tickets"));
        Wait(1);
        Assert.NotNull(Find("Confetti(Clone)"));
        Assert.NotNull(Find("Particles"));
        // The particles are gone 6 s after opening, and the box's clip is then BoxOpen.
        Wait(5);
        Assert.Null(Find("Particles"));
        Assert.Equal("BoxOpen", Get<AudioSource>("LootBox").clip.name);
        Click("LootBoxDone");
        Assert.Null(Find("LootBoxPanel"));
    }

    [Fact]
    public void EffectsFollowThePlay()
    {
        // In the main menu the water moves about 1 unit in 1 s. MoreGames gets OnMouseDown through
        // Engine.Queue and one Engine.Frame, and its sprite must change to the pressed one.
        Start("MainMenu");
        float water = At("Water").x;
        Assert.NotEqual("", Anim("Boy"));
        Engine.Queue(() => Find("MoreGames").SendMessage("OnMouseDown"));
        Engine.Frame();
        Assert.Equal("MoreGamesPressed", Get<SpriteRenderer>("MoreGames").sprite.name);
        Wait(1);
        Assert.Equal(water + 1, At("Water").x, 1);
        Start("1");
        var camera = UnityEngine.Object.FindObjectOfType<CameraShake>();
        var face = Find("A").transform.GetChild(0);
        Swipe("A", 0, 100);
        bool tilted = false, shook = false;
        // Forty waits of 0.02 s sample 0.8 s of A's move. Some sample must show the face child
        // tilted by more than 1 degree and the camera shaken away from (1.5, 0, 0), and the face
        // must end level again.
        for (int i = 0; i < 40; i++)
        {
            Wait(0.02f);
            tilted |= Quaternion.Angle(face.rotation, Quaternion.identity) > 1;
            shook |= camera.shake && Camera.main.transform.position != new Vector3(1.5f, 0, 0);
        }
        Assert.True(tilted && shook);
        Assert.True(Get<AudioSource>("OutsideTop").isPlaying);
        Assert.Equal(0, Quaternion.Angle(face.rotation, Quaternion.identity), 1);
        Assert.NotEqual(0, Find("StarIcon").transform.localEulerAngles.z);
        // After 30 s with no further input a speech bubble appears.
        Wait(30);
        Assert.NotNull(Find("SpeechBubble"));
        Start("3");
        Swipe("A", 100, 0);
        float size = 1;
        // Over 25 steps of 0.02 s the particles' start size must peak at 2, and it must return to
        // 1 a second later.
        for (int i = 0; i < 25; i++)
        {
            Wait(0.02f);
            size = Math.Max(size, Get<ParticleSystem>("Particles").main.startSize.constant);
        }
        Assert.Equal(2, size);
        Wait(1);
        Assert.Equal(1, Get<ParticleSystem>("Particles").main.startSize.constant);
        Assert.Equal("Eat", Anim("Monster"));
    }

    [Fact]
    public void TestKeysWorkOnlyInADevelopmentBuild()
    {
        // No key changes TotalStars 5, Tickets 1 or PlanePowerUp 0 in any of the five scenes until
        // Debug.isDebugBuild is set.
        foreach (var scene in new[] { "2", "LevelSelection", "SpinWheel", "Store", "ThemeSelection" })
        {
            Start(scene);
            PlayerPrefs.SetInt("TotalStars", 5);
            PlayerPrefs.SetInt("Tickets", 1);
            foreach (var key in new[] { KeyCode.Z, KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.Mouse1 }) Key(key);
            Assert.Equal((5, 1, 0), (Pref("TotalStars"), Pref("Tickets"), Pref("PlanePowerUp")));
        }
        // In a debug build, after DeleteAll, each scene has its own keys. In level 2 Z adds a
        // plane, A removes it and D clears the stars. In level selection A adds a star, D clears
        // the stars and S clears the tickets. In the spin wheel D adds a ticket and A removes it.
        Debug.isDebugBuild = true;
        PlayerPrefs.DeleteAll();
        Start("2");
        Key(KeyCode.Z);
        Assert.Equal(1, Pref("PlanePowerUp"));
        Key(KeyCode.A);
        Assert.Equal(0, Pref("PlanePowerUp"));
        PlayerPrefs.SetInt("TotalStars", 5);
        Key(KeyCode.D);
        Assert.Equal(0, Pref("TotalStars"));
        Start("LevelSelection");
        Key(KeyCode.A);
        Assert.Equal(1, Pref("TotalStars"));
        Key(KeyCode.D);
        Assert.Equal(0, Pref("TotalStars"));
        PlayerPrefs.SetInt("Tickets", 1);
        Key(KeyCode.S);
        Assert.Equal(0, Pref("Tickets"));
        Start("SpinWheel");
        Key(KeyCode.D);
        Assert.Equal(1, Pref("Tickets"));
        Key(KeyCode.A);
        Assert.Equal(0, Pref("Tickets"));
        Start("Store");
        // Stars are 0 here. Mouse1 then A brings them to 5, and in the theme selection Mouse1
        // alone brings them from 0 to 10.
        Key(KeyCode.Mouse1);
        Key(KeyCode.A);
        Assert.Equal(5, Pref("TotalStars"));
        Key(KeyCode.D);
        Assert.Equal(0, Pref("TotalStars"));
        Start("ThemeSelection");
        Key(KeyCode.Mouse1);
        Assert.Equal(10, Pref("TotalStars"));
        Key(KeyCode.A);
        Assert.Equal(0, Pref("TotalStars"));
    }
}
