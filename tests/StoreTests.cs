/*
 * Exercises the theme selector and in-app store through World commands, checking screen text,
 * PlayerPrefs keys and the ownership records in IxvenexData. A purchase only succeeds when the
 * product has been marked paid first; otherwise it fails as declined. World.Restart checks what
 * survives a relaunch. Tests that change shared statics (reward ad type, product list, store
 * receipt) put them back in finally blocks.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The theme selector and the in-app store: free picks, unpaid and paid purchases,
/// rewarded-video trials and the ads-free check.</summary>
public class StoreTests
{
    /// <summary>
    /// Inside this class the method name hides the Screen type, so global:: is needed to reach it.
    /// </summary>
    static string Screen() { return global::Screen.Describe(); }

    [Fact]
    public void FreeCardBackAppliesAtOnceAndStaysAfterRestart()
    {
        World.Launch();
        // Cell 6 of the back list is "Cards Back 5", and it is picked from a running game's
        // settings.
        World.Run("LandingPage.actSinglePlayer", "SelectGameCell.actStartGame", "wait 8",
            "GamePage.actSettings", "AlertSettings.actChangeCardsBack", "wait 1", "ThemePreviewCell[6].actSelect");

        Assert.Contains("\"Cards Back 5\" \"Selected\"", Screen());
        // The change reaches every card already dealt to seat 1, not only later ones.
        Assert.All(Game.curGame.players[1].cards, c => Assert.Equal("CardBack5", c.GetComponent<Image>().sprite.name));

        World.Restart();
        // Type 1 is the card-back list, which is read afresh from prefs after the restart.
        World.Run("LandingPage.actStore", "AlertThemeSelector.actShowType 1");
        Assert.Contains("\"Cards Back 5\" \"Selected\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void UnpaidPurchaseFailsWithItsMessageAndUnlocksNothing()
    {
        World.Launch();
        World.Run("LandingPage.actStore", "wait 1", "ThemePreviewCell[2].actSelect");
        Assert.Contains("(2_landing_bg)", Screen()); // the preview

        // Both the buy and the restore fail, since nothing was marked paid.
        World.Run("AlertThemeSelector.actOfferBuy", "wait 1", "AlertThemeSelector.actRestore", "wait 1");
        Assert.Contains("Unable to complete purchase: PaymentDeclined", Screen());
        Assert.Contains("\"Metallic 1\" \"$0.99\"", Screen());

        World.Run("AlertThemeSelector.actOfferClose");
        // Closing the offer returns to background 0, which is both the preview and the saved pref.
        Assert.Contains("(0_landing_bg)", Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("LCBGColorsKey"));
        Assert.False(IxvenexData.haveItem("basetheme.2") || IxvenexData.haveTempraryItem("basetheme.2"));
        World.NoExceptions();
    }

    [Fact]
    public void VideoUnlocksForDurfreeHoursThenFallsBackToFree()
    {
        World.Launch();
        World.Run("LandingPage.actStore", "wait 1", "ThemePreviewCell[2].actSelect", "AlertThemeSelector.actOfferVideo", "wait 1");

        Assert.Contains("Congrats! You have been rewarded Metallic 1", Screen());
        Assert.Contains("\"Metallic 1\" \"Selected\"", Screen());
        Assert.Contains("(2_landing_bg)", Screen());
        Assert.False(IxvenexData.haveItem("basetheme.2"));
        long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // curTempLevel holds the expiry in Unix seconds: 24 hours from the reward, allowing up to
        // 5 seconds of test time.
        Assert.InRange(IxvenexData.curTempLevel("basetheme.2") - now, 24 * 3600 - 5, 24 * 3600);

        // The hours pass.
        DeviceDataModel.LocalTempData.UG.tb2 = now - 1;
        // Saving the expired time lets the restart read it as a new process would.
        DeviceDataModel.SaveLocalTempData();
        World.Restart();
        World.Run("LandingPage.actStore");
        Assert.Contains("(0_landing_bg)", Screen());
        Assert.Contains("\"Metallic 1\" \"$0.99\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void VideoRewardsOnlyItsOwnCell()
    {
        World.Launch();
        // A reward ad type must be set for this flow, and finally resets it to NONE for the other
        // tests.
        AppPrefModel.curPrefs.rwrdtype = LCAdType.ChartBoost;
        try
        {
            World.Run("LandingPage.actStore", "wait 1", "AlertThemeSelector.actShowType 2",
                "ThemePreviewCell[2].actSelect", "AlertThemeSelector.actOfferVideo", "wait 1", // Deck Front 1, on trial
                "ThemePreviewCell[1].actSelect", "AlertThemeSelector.actClose",                 // back to Deck Front 0
                "LandingPage.actStore", "wait 1", "ThemePreviewCell[2].actSelect", "AlertThemeSelector.actOfferVideo", "wait 1");

            // The second reward sets background 2, while the card front stays 0 as chosen before
            // closing, so the earlier trial cell is not rewarded again.
            Assert.Equal(2, PlayerPrefs.GetInt("LCBGColorsKey"));
            Assert.Equal(0, PlayerPrefs.GetInt("LCCardsFrontKey"));
        }
        finally
        {
            AppPrefModel.curPrefs.rwrdtype = LCAdType.NONE;
        }
    }

    [Fact]
    public void PaidPurchaseGrantsForGood()
    {
        World.Launch();
        World.Run("LandingPage.actStore", "wait 1", "ThemePreviewCell[4].actSelect");
        // Marking the product paid before the buy makes the purchase succeed.
        StandInStore.MarkPaid("basetheme.4");
        World.Run("AlertThemeSelector.actOfferBuy", "wait 1");

        Assert.Contains("Thank you! Prussian Blue is yours", Screen());
        Assert.Contains("\"Prussian Blue\" \"Selected\"", Screen());

        World.Restart();
        World.Run("LandingPage.actStore", "ThemePreviewCell[1].actSelect");
        // The bought theme is still owned after the restart, even while another cell is selected.
        Assert.Contains("\"Prussian Blue\" \"Owned\"", Screen());
        World.NoExceptions();
    }

    [Fact]
    public void AdsFreeOnlyWithAPaidPurchase()
    {
        World.Launch();
        World.Run("LandingPage.actStore", "wait 1", "AlertThemeSelector.actClose");
        try
        {
            // A temporary level alone, or a buy with no payment, does not make the app ad-free;
            // only a paid purchase does.
            IxvenexData.upgradeLevel("loco.adsfree", true);
            Assert.True(IxvenexData.haveTempraryItem("loco.adsfree"));
            LCInApp.BuyProductID("loco.adsfree");
            World.Run("wait 1");
            Assert.False(InAppCons.IsAppAdFree());

            StandInStore.MarkPaid("loco.adsfree");
            LCInApp.BuyProductID("loco.adsfree");
            World.Run("wait 1");
            Assert.True(InAppCons.IsAppAdFree());
            World.NoExceptions();
        }
        finally
        {
            LCInApp.instance.RefreshProducts(); // a store without the receipt, for the other tests
            World.Run("wait 1");
        }
    }

    [Fact]
    public void UnknownPaidProductGrantsNothing()
    {
        World.Launch();
        World.Run("LandingPage.actStore", "wait 1");
        // The product object is kept so it can be bought and then restored to the list afterwards.
        InAppProduct product = LCInApp.productObj("basetheme.3");
        InAppCons.producstData.Remove("basetheme.3"); // a product this version no longer lists
        try
        {
            StandInStore.MarkPaid("basetheme.3");
            // Buying a product that is no longer listed returns null and grants nothing, even
            // though it was marked paid.
            Assert.Null(LCInApp.BuyProductObj(product));
            World.Run("wait 1");
            Assert.False(IxvenexData.haveItem("basetheme.3"));
            World.NoExceptions();
        }
        finally
        {
            // The entry is put back so later tests see the full product list.
            InAppCons.producstData.Add("basetheme.3", product);
        }
    }
}
