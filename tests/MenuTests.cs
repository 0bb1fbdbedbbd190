/*
 * Checks the main menu and the settings it saves: the fade into level selection, the store and
 * settings panels with their blocking layer, the Escape quit flow and its promotion, the mute
 * toggle in the scenes that follow, the store link, the spin wheel button, the ads setup, and a
 * level's analytics event.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void PlayFadesOutThenLoadsLevelSelection()
    {
        Start("MainMenu");
        Wait(1.5f);
        // The fade-in ends within 1.5 s. Play then raises alpha above 0.3 while the menu is still
        // loaded, and level selection loads by 1 s.
        Assert.Equal(0, GUI.color.a);
        Click("Play");
        Wait(0.5f);
        Assert.Equal("MainMenu", Scene);
        Assert.True(GUI.color.a > 0.3f);
        Wait(0.5f);
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void StoreAndSettingsOpenTheirPanelAndTheBlockUntilClosed()
    {
        Start("MainMenu");
        foreach (var (button, panel) in new[] { ("Store", "StorePanel"), ("Settings", "SettingsPanel") })
        {
            Click(button);
            Assert.NotNull(Find(panel));
            Assert.NotNull(Find("BlockingLayer"));
            Click(panel);
            Assert.Null(Find(panel));
            Assert.Null(Find("BlockingLayer"));
        }
    }

    [Fact]
    public void EscapeOpensTheQuitPanelAndQuitsWithThePromotion()
    {
        Start("MainMenu");
        Key(KeyCode.Escape);
        Assert.Equal("Quit", Anim("QuitPanel"));
        Click("No");
        Assert.Null(Find("QuitPanel"));
        Assert.Null(Find("BlockingLayer"));
        // After No, one Escape still does not quit and a second one does. With the Yes path that
        // makes two quits, each logging one cross-promotion ad.
        Key(KeyCode.Escape);
        Assert.False(Application.quitRequested);
        Key(KeyCode.Escape);
        Assert.True(Application.quitRequested);
        Start("MainMenu");
        Key(KeyCode.Escape);
        Click("Yes");
        Assert.True(Application.quitRequested);
        Assert.Equal(2, Log.Split("cross-promotion ad").Length - 1);
    }

    [Fact]
    public void MuteButtonTogglesVolumeItsSpriteAndTheListeners()
    {
        Start("MainMenu");
        Click("Settings");
        Click("MuteButton2");
        // Volume 1 in PlayerPrefs means muted: the sprite shows Muted and AudioListener.volume is
        // 0.
        Assert.Equal(1, Pref("Volume"));
        Assert.Equal("Muted", Get<SpriteRenderer>("MuteButton2").sprite.name);
        Assert.Equal(0, AudioListener.volume);
        // Only the log written after this point is searched, so no sound may be logged once the
        // game is muted.
        int heard = Log.Length;
        foreach (var scene in new[] { "LevelSelection", "ThemeSelection", "SpinWheel" })
        {
            Start(scene);
            Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        }
        Start("2");
        Assert.Equal(0, AudioListener.volume);
        Click("Pause");
        Assert.DoesNotContain("Sound stand-in", Log.Substring(heard));
        Start("MainMenu");
        Click("Settings");
        Assert.Equal("Muted", Get<SpriteRenderer>("MuteButton2").sprite.name);
        Click("MuteButton2");
        Assert.Equal(0, Pref("Volume"));
        Assert.Equal("Unmuted", Get<SpriteRenderer>("MuteButton2").sprite.name);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void MoreGamesOpensTheStudiosStorePage()
    {
        Start("MainMenu");
        Click("MoreGames");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio", Log);
    }

    [Fact]
    public void SpinStoreLoadsTheSpinWheel()
    {
        Start("MainMenu");
        Click("SpinStore");
        Wait(1);
        Assert.Equal("SpinWheel", Scene);
    }

    [Fact]
    public void AdsStartWithTheMenuAndALevelSendsItsAnalyticsEvent()
    {
        Start("MainMenu");
        Assert.Contains("Ads stand-in: initialized", Log);
        Start("3");
        Assert.Contains("event 'Level3'", Log);
    }
}
