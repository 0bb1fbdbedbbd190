/*
 * Checks the rules behind the scenes by setting timers, rotations and PlayerPrefs directly: the
 * star time bands and how stars are saved, what each wheel segment pays, the theme-star thresholds
 * for tickets and loot boxes, which ways block a move, and how teleports turn.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the scenes rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void AWinsStarsFollowTheTimeBandsAndAreSavedOnlyWhenBetter()
    {
        // Bands: over 60 s gives 0 stars, over 40 s 1, over 20 s 2 and under 20 s 3. The last
        // 60.01 s win must keep the saved 3.
        foreach (var (time, stars) in new[] { (60.01f, 0), (59.97f, 1), (40.01f, 1), (39.97f, 2), (20.01f, 2), (19.97f, 3), (60.01f, 3) })
        {
            Start("2");
            Object.Destroy(Find("A"));
            Engine.Frame();
            Object.FindObjectOfType<ButtonCanvas>().timeCounterForStars = time;
            Wait(2);
            Assert.Equal(stars, Pref("2stars"));
        }
        // Both totals end at 3, the best score, not the sum 0+1+1+2+2+3 = 9, so only the gain over
        // the saved score is added.
        Assert.Equal(3, Pref("TotalStars"));
        Assert.Equal(3, Pref("TotalStarsTheme1"));
    }

    [Fact]
    public void AWinJustBeforeTwentySecondsLightsTheStarsItSaves()
    {
        Start("2");
        Object.FindObjectOfType<ButtonCanvas>().timeCounterForStars = 19.5f;
        Object.Destroy(Find("A"));
        Wait(2);
        Assert.Equal(3, Pref("2stars"));
        Assert.Equal(3, System.Array.FindAll(new[] { "WinStar1", "WinStar2", "WinStar3" }, s => Anim(s) == "StarWin").Length);
    }

    [Fact]
    public void TheWheelPaysBySegmentAndNeverLeavesStarsBelowZero()
    {
        // Each segment is 45 degrees, e.g. segment 4 sits at 135. Running totals: +1 gives 1,
        // Minus2 gives 0 rather than -1, +5 gives 5, +8 gives 13, Minus5 gives 8, the ticket gives
        // 1, and the two Nothing segments change neither.
        PlayerPrefs.SetInt("SpinWheelHelp", 1);
        Start("SpinWheel");
        var wheel = Find("Wheel").transform;
        var result = Get<Result>("Pointer");
        foreach (var (segment, stars, tickets, label) in new[] {
            (1, 1, 0, "OneStar"), (3, 0, 0, "Minus2"), (4, 5, 0, "FiveStars"), (7, 13, 0, "EightStars"),
            (6, 8, 0, "Minus5"), (8, 8, 1, "Ticket"), (2, 8, 1, "Nothing"), (5, 8, 1, "Nothing") })
        {
            wheel.localRotation = Quaternion.Euler(0, 0, (segment - 1) * 45);
            // Setting canShowResult makes the pointer pay out the segment the wheel now rests on.
            result.canShowResult = true;
            Wait(0.1f);
            Assert.Equal(stars, Pref("TotalStars"));
            Assert.Equal(tickets, Pref("Tickets"));
            Assert.NotNull(Find(label));
        }
    }

    [Fact]
    public void ASpinSoonAfterTheLastStopGetsTheBoysReactionToItsOwnResult()
    {
        PlayerPrefs.SetInt("Tickets", 1);
        PlayerPrefs.SetInt("SpinWheelHelp", 1);
        Start("SpinWheel");
        var wheel = Get<SpinWheel>("Wheel");
        Get<Result>("Pointer").canShowResult = true;
        Wait(0.1f);
        Assert.NotNull(Find("OneStar"));
        Click("Spin");
        // The wheel gets up to 300 steps of 0.1 s, 30 s, to stop. The boy's reaction 5.5 s later
        // must match the new EightStars result, not the earlier OneStar.
        for (int i = 0; i < 300 && !wheel.stop; i++) Wait(0.1f);
        Wait(0.2f);
        Assert.NotNull(Find("EightStars"));
        Wait(5.5f);
        Assert.Equal("DoubleThumbsUp", Anim("Boy"));
    }

    [Fact]
    public void TicketsComeEveryFifteenThemeStarsAndLootBoxesEveryTwelve()
    {
        // Theme counts add up across themes: 12 gives the first box, 15 the first ticket, 15 + 9 =
        // 24 the second box, and 15 + 15 = 30 the second ticket.
        PlayerPrefs.SetInt("TotalStarsTheme1", 11);
        Start("2");
        Assert.Null(Find("LootBoxPanel"));
        PlayerPrefs.SetInt("TotalStarsTheme1", 12);
        Wait(0.1f);
        Assert.NotNull(Find("LootBoxPanel"));
        Assert.Equal(0, Pref("Tickets"));
        PlayerPrefs.SetInt("TotalStarsTheme1", 15);
        Wait(0.1f);
        Assert.Equal(1, Pref("Tickets"));
        // Starting again with the same 15 stars does not reopen a box that was already shown.
        Start("2");
        Assert.Null(Find("LootBoxPanel"));
        PlayerPrefs.SetInt("TotalStarsTheme2", 9);
        Wait(0.1f);
        Assert.NotNull(Find("LootBoxPanel"));
        Assert.Equal(1, Pref("Tickets"));
        PlayerPrefs.SetInt("TotalStarsTheme2", 15);
        Wait(0.1f);
        Assert.Equal(2, Pref("Tickets"));
    }

    [Fact]
    public void AWayIsBlockedByTwoBlocksInLineAClosedTeleportOrAMagnetsWrongSide()
    {
        Start("1");
        Wait(0.1f);
        // In level 1 A's right is blocked by B and C in line, while B alone is free both ways.
        PlayerController a = Get<PlayerController>("A"), b = Get<PlayerController>("B"), c = Get<PlayerController>("C");
        Assert.False(a.freeRight);
        Assert.True(b.freeRight);
        Assert.True(b.freeLeft);
        Assert.False(c.freeLeft);
        Assert.True(a.freeUp);
        Start("2");
        Wait(0.1f);
        Assert.False(Get<PlayerController>("A").freeRight);
        Assert.True(Get<PlayerController>("B").freeRight);
        Start("3");
        Wait(0.1f);
        a = Get<PlayerController>("A");
        Assert.True(a.freeRight);
        // B at x 2 blocks Teleport1's right entry and so A's right way, and B at x 4 frees them
        // again.
        Find("B").transform.position = new Vector3(2, 0, 0);
        Wait(0.1f);
        Assert.False(Get<Teleport>("Teleport1").entryRight);
        Assert.False(a.freeRight);
        Find("B").transform.position = new Vector3(4, 0, 0);
        Wait(0.1f);
        Assert.True(a.freeRight);
        Start("4");
        Wait(0.1f);
        c = Get<PlayerController>("C");
        Assert.True(c.freeDown);
        // With the magnet turned away, C's downward way becomes blocked.
        Get<Magnet>("Magnet").up = false;
        Wait(0.1f);
        Assert.False(c.freeDown);
    }

    [Fact]
    public void TappingARotatableTeleportTurnsItsEntryAndItsPartnersExit()
    {
        Start("3");
        Teleport one = Get<Teleport>("Teleport1"), two = Get<Teleport>("Teleport2");
        // Each tap turns Teleport1 by -90 degrees. Its single open entry follows the turn, and
        // Teleport2's single exit is always the side opposite that entry.
        foreach (var (angle, entry, exit) in new[] { (270, "Down", "Up"), (180, "Left", "Right"), (90, "Up", "Down"), (0, "Right", "Left") })
        {
            Click("Teleport1");
            Assert.Equal(angle, Mathf.RoundToInt(one.transform.eulerAngles.z) % 360);
            Assert.Equal(new[] { entry }, Sides(one, "entry"));
            Assert.Equal(new[] { exit }, Sides(two, "exit"));
        }
        Click("Teleport2");
        Assert.Equal(new[] { "Left" }, Sides(two, "entry"));
    }

    /// <summary>
    /// Reads the bool fields named kind plus a side, e.g. entryRight, by reflection and returns the
    /// sides that are true, in the order Right, Left, Up, Down.
    /// </summary>
    static string[] Sides(Teleport t, string kind) =>
        System.Array.FindAll(new[] { "Right", "Left", "Up", "Down" }, s => (bool)typeof(Teleport).GetField(kind + s).GetValue(t));
}
