/*
 * Drives the spin wheel, store and settings scenes through the GameTest helpers. Tests seed
 * PlayerPrefs, start a scene, click named objects and wait simulated time. They then assert on
 * prefs, the scene name, found objects, animator states and UI text. Setting SpinWheelHelp before
 * a start keeps the help panel away so clicks reach the wheel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The spin wheel, the store and the settings.</summary>
public class WheelAndStoreTests : GameTest
{
    [Fact]
    public void ATicketSpinsTheWheelWhichStopsAndPaysTheSegmentUnderThePointer()
    {
        PlayerPrefs.SetInt("Tickets", 1);
        PlayerPrefs.SetInt("SpinWheelHelp", 1);
        Start("SpinWheel");
        var wheel = Get<SpinWheel>("Wheel");
        Click("Spin");
        // The ticket is spent at the click, before the wheel stops.
        Assert.Equal(0, Pref("Tickets"));
        Wait(2);
        float angle = wheel.transform.eulerAngles.z;
        // Back and Store are clicked mid-spin; the scene stays SpinWheel, no store panel opens and
        // the angle keeps changing, so both buttons are ignored while spinning.
        Click("Back");
        Click("Store");
        Wait(1);
        Assert.Equal("SpinWheel", Scene);
        Assert.Null(Find("StorePanel"));
        Assert.NotEqual(angle, wheel.transform.eulerAngles.z);
        // Polls at most 300 times 0.1 s, about 30 s, for the stop flag.
        for (int i = 0; i < 300 && !wheel.stop; i++) Wait(0.1f);
        Wait(0.2f);
        var shown = new[] { "OneStar", "FiveStars", "EightStars", "Ticket", "Nothing", "Minus2", "Minus5" }.Where(l => Find(l) != null).ToArray();
        // Exactly one result label must be on screen.
        Assert.Single(shown);
        // Maps the label to the expected star total, ticket count and boy animation; with the
        // total starting at zero, Nothing, Minus2 and Minus5 all expect zero stars.
        var (stars, tickets, boy) = shown[0] switch
        {
            "OneStar" => (1, 0, "ThumbsUp"),
            "FiveStars" => (5, 0, "ThumbsUp"),
            "EightStars" => (8, 0, "DoubleThumbsUp"),
            "Ticket" => (0, 1, "DoubleThumbsUp"),
            _ => (0, 0, "SpinWheelStop"),
        };
        Assert.Equal(stars, Pref("TotalStars"));
        Assert.Equal(tickets, Pref("Tickets"));
        Wait(5.5f);
        Assert.Equal(boy, Anim("Boy"));
        PlayerPrefs.SetInt("Tickets", 0);
        Click("Spin");
        // With no tickets left, Spin must not start the wheel.
        Assert.False(wheel.startSpinning);
    }

    [Fact]
    public void BuyTicketTradesThreeStarsAndIsUsableOnlyWithThree()
    {
        // Four stars buy one three-star ticket and leave 1, below the price, so the button turns
        // non-interactable and a second click buys nothing.
        PlayerPrefs.SetInt("TotalStars", 4);
        PlayerPrefs.SetInt("SpinWheelHelp", 1);
        Start("SpinWheel");
        Assert.True(Get<Button>("BuyTicket").interactable);
        Click("BuyTicket");
        Assert.Equal(1, Pref("Tickets"));
        Assert.Equal(1, Pref("TotalStars"));
        Assert.Equal("ReduceStars", Anim("BuyTicket"));
        Assert.Equal("1", Get<Text>("Tickets").text);
        Assert.False(Get<Button>("BuyTicket").interactable);
        Click("BuyTicket");
        Assert.Equal(1, Pref("Tickets"));
    }

    [Fact]
    public void HelpShowsOnTheFirstVisitAndStoreAndBackWork()
    {
        // Without the SpinWheelHelp pref the help shows; closing it keeps it hidden on the next
        // start.
        Start("SpinWheel");
        Click("CloseHelp");
        Assert.Null(Find("HelpPanel"));
        Start("SpinWheel");
        Assert.Null(Find("HelpPanel"));
        Click("Store");
        Assert.NotNull(Find("StorePanel"));
        Assert.NotNull(Find("BlockingLayer"));
        // Clicking the panel itself dismisses the blocking layer.
        Click("StorePanel");
        Assert.Null(Find("BlockingLayer"));
        Click("Back");
        Wait(1);
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void APackAsksBillingForItsProductAndTheUnpaidAnswerKeepsTheStars()
    {
        PlayerPrefs.SetInt("TotalStars", 5);
        Start("Store");
        foreach (var pack in new[] { 50, 100, 150, 300 })
        {
            Click("Pack" + pack);
            // Each pack asks billing for the product id buy{pack}stars.
            Assert.Contains($"Billing stand-in: 'buy{pack}stars' not paid", Log);
        }
        Start("MainMenu");
        Click("Store");
        Click("Pack50");
        // Split returns one more part than matches, so 2 means the menu's Store button reached the
        // same purchase path as the Store scene.
        Assert.Equal(2, Log.Split("'buy50stars' not paid").Length - 1);
        Assert.Equal(5, Pref("TotalStars"));
    }

    /// <summary>
    /// Fake billing controller offering only the 100 and 300 packs; a purchase calls
    /// ProcessPurchase at once, as a paid answer.
    /// </summary>
    sealed class PaidStore : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        public PaidStore(IStoreListener listener) { this.listener = listener; }
        public ProductCollection products { get; } = new ProductCollection(new[] { 100, 300 }.Select(n => new Product($"buy{n}stars", ProductType.Consumable)));
        public void InitiatePurchase(Product product) => listener.ProcessPurchase(new PurchaseEventArgs(product));
    }

    [Fact]
    public void APaidPurchaseAddsItsStars()
    {
        Start("Store");
        var purchaser = Object.FindObjectOfType<Purchaser>();
        var store = new PaidStore(purchaser);
        purchaser.OnInitialized(store, store);
        try
        {
            Click("Pack100");
            Click("Pack300");
            // 100 + 300 = 400 from a zero start.
            Assert.Equal(400, Pref("TotalStars"));
        }
        finally
        {
            // Resets the purchaser with nulls so later tests get no paid answers.
            purchaser.OnInitialized(null, null);
        }
    }

    [Fact]
    public void TheStoreShowsAndFollowsTheStarTotalAndBackLoadsTheMenu()
    {
        Start("Store");
        Assert.Equal("0", Get<Text>("Stars").text);
        PlayerPrefs.SetInt("TotalStars", 7);
        // After a short wait all three star displays show the new pref.
        Wait(0.1f);
        Assert.Equal("7", Get<Text>("Stars").text);
        Assert.Equal("7", Get<TextMesh>("TotalStars").text);
        Assert.Equal("7", Get<TextMesh>("StoreStars").text);
        Click("Back");
        Wait(1);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MuteTogglesVolumeTheSpriteAndTheListenerAndBackLoadsTheMenu()
    {
        Start("Settings");
        var listener = Camera.main.GetComponent<AudioListener>();
        Click("Mute");
        Wait(0.1f);
        // A Volume of 1 marks the muted state.
        Assert.Equal(1, Pref("Volume"));
        Assert.Equal("Muted", Get<Image>("Mute").sprite.name);
        Assert.False(listener.enabled);
        Click("Mute");
        Wait(0.1f);
        Assert.Equal("Unmuted", Get<Image>("Mute").sprite.name);
        Assert.True(listener.enabled);
        Click("Back");
        Wait(1);
        Assert.Equal("MainMenu", Scene);
    }
}
