/*
 * Checks the theme carousel and the level list: stepping through themes and how far they slide,
 * the unlock state that 65 stars give, the covers, locks and star counts that saved progress
 * gives, the list scrolled to the saved level, and the buttons that load other scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Theme and level selection.</summary>
public class SelectionTests : GameTest
{
    [Fact]
    public void ThemesStepSlideGrowUnlockAndLoad()
    {
        PlayerPrefs.SetInt("TotalStars", 65);
        Start("ThemeSelection");
        var themes = Object.FindObjectOfType<ThemeCanvas>();
        Click("Left");
        Assert.Equal(0, themes.number);
        // Left at theme 0 stays at 0, and nine Right clicks stop at 7, the eighth theme.
        for (int i = 0; i < 9; i++) Click("Right");
        Assert.Equal(7, themes.number);
        Wait(1);
        // The strip slides 639 units per step, so theme 7 leaves it at x -4473. The centred theme
        // grows to scale 1 and the others shrink to 0.5.
        Assert.Equal(-7 * 639, At("Themes").x, 0);
        Assert.Equal(1, Find("Theme8").transform.localScale.x, 2);
        Assert.Equal(0.5f, Find("Theme1").transform.localScale.x, 2);
        // With 65 stars Theme3 is unlocked and Theme4 is still locked.
        Assert.Equal("Unlocked", Get<Image>("Theme3").sprite.name);
        Assert.True(Find("Theme3").transform.GetChild(0).GetComponent<Text>().enabled);
        Assert.Equal("Locked", Get<Image>("Theme4").sprite.name);
        Click("Theme3");
        Wait(0.1f);
        Assert.Equal("LevelSelection", Scene);
        foreach (var (button, scene) in new[] { ("SpinStore", "SpinWheel"), ("Store", "Store"), ("Back", "MainMenu") })
        {
            Start("ThemeSelection");
            Click(button);
            Wait(1);
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void TheListShowsCoversLocksStarsAndTheLastLevelPlayed()
    {
        PlayerPrefs.SetInt("TotalStars", 30);
        PlayerPrefs.SetInt("1Complete", 1);
        PlayerPrefs.SetInt("1stars", 2);
        PlayerPrefs.SetInt("TotalStarsTheme1", 2);
        PlayerPrefs.SetFloat("LevelView", 5);
        Start("LevelSelection");
        Assert.Null(Find("Theme2Cover"));
        Assert.NotNull(Find("Theme3Cover"));
        // Level 1 being complete unlocks Level 2, while Level 3 stays locked with its number
        // hidden.
        Assert.True(Get<Button>("Level2").interactable);
        Assert.Equal("Unlocked", Get<Image>("Level2").sprite.name);
        Assert.False(Get<Button>("Level3").interactable);
        Assert.False(Find("Level3").GetComponentInChildren<Text>().enabled);
        Assert.Equal("TwoStars", Get<Image>("StarCount").sprite.name);
        Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, Get<StarsLevelSelection>("Level1").stars.Select(s => s.sprite.name));
        Assert.Equal("2/ 36", Find("Theme1Stars").GetComponentInChildren<Text>().text);
        // LevelView 5 sets the list's vertical position to 0.05.
        Assert.Equal(0.05f, Get<ScrollRect>("LevelList").verticalNormalizedPosition, 3);
        // Even with 0 stars Theme2 stays uncovered.
        PlayerPrefs.SetInt("TotalStars", 0);
        Start("LevelSelection");
        Assert.Null(Find("Theme2Cover"));
    }

    [Fact]
    public void ALevelButtonLoadsItsLevelAndBackLoadsTheMenu()
    {
        Start("LevelSelection");
        // Level 2 is still locked here, so only the Level1 click loads a scene.
        Click("Level2");
        Click("Level1");
        Wait(1);
        Assert.Equal("1", Scene);
        Start("LevelSelection");
        Click("Back");
        Wait(1);
        Assert.Equal("MainMenu", Scene);
    }
}
