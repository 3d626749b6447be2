/*
 * Drives the garage's coin and bead bank panels through their click handlers, then checks
 * balances, which panel the top bar shows, and the panel texts. Rewarded ads are set up through
 * AdMobDecorator and store purchases through StoreKitDecorator. Its answerPaid decides whether a
 * purchase pays, and its prices, set before the scene loads, show on the pack labels. Text reads
 * the Text component at a child path, so a wrong path fails with a null reference.
 */
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using doodleRace;

public class BankTests
{
    static string Text(Component panel, string path) => panel.transform.Find(path).GetComponent<Text>().text;

    [Fact]
    public void RewardedAdPaysTimesTheSeasonsAndThanks()
    {
        GameRun.Start();
        // Saved before the garage loads, so the offer text is built from progressCup 2, which
        // gives the 75 coins asserted below.
        GameSaver.GameSave.progressCup = 2;
        GameSaver.SaveGame();
        AdMobDecorator.instance.requestRewardedVideo();
        GarageScene g = GarageScene.Load();
        CoinsBankPanel bank = g.menu.coinsBankPanel;
        g.view.coinsButton.onClick.Invoke();
        Assert.Equal("Watch a short video\nand get 75 coins for free!", Text(bank, "Content/Text"));
        // The ad is shown outside the bank before the click. Coins end at 75, not 150, so these
        // steps and the second click pay one reward in all.
        AdMobDecorator.instance.showRewarded();
        bank.adsButtonClick();
        Host.Run(0.6f);
        // After the first click the mixer is back on the environment's normal snapshot.
        Assert.Same(Level.instance.environment.normal, AudioMixerSnapshot.current);
        AdMobDecorator.instance.requestRewardedVideo();
        bank.adsButtonClick();
        Host.Run(0.6f);
        Assert.Equal("75", g.coins.text);
        // Paying closes the bank and opens the gratitude panel with the new balance.
        Assert.False(bank.isOpened);
        Assert.Same(g.menu.coinsBankGratitudePanel, g.menu.topBar.currentPanel);
        Assert.Equal("You got 75 coins!\nYour balance:\n75 coins", Text(g.menu.coinsBankGratitudePanel, "Content/PurchaseText"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TooLittleMoneyLeadsThroughBothBanksToACoinPack()
    {
        GameRun.Start();
        GarageScene g = GarageScene.Load(d => d.beads = 10);
        ShowroomMenu menu = g.menu;
        // With no coins and 10 beads the next vehicle can't be bought, so the coin
        // insufficient-funds panel opens.
        g.Click(g.view.nextButton);
        g.Click(g.view.buyButton);
        menu.coinsBankInsufficientFundsPanel.okButtonClick();
        Assert.Same(menu.coinsBankPanel, menu.topBar.currentPanel);
        // Unlike the first test, no rewarded video was requested here, and the ads button is not
        // interactable.
        Assert.False(menu.coinsBankPanel.transform.Find("Content/AdsButton").GetComponent<Button>().interactable);
        // The coin pack costs 20 beads, as the confirmation shows later, and 10 are not enough. So
        // the bead shortfall panel opens and nothing is charged.
        menu.coinsBankPanel.itemClick(g.coinPack);
        Assert.Same(menu.beadsBankInsufficientFundsPanel, menu.topBar.currentPanel);
        Assert.Equal(10, SettingManager.data.beads);
        menu.beadsBankInsufficientFundsPanel.okButtonClick();
        Assert.Same(menu.beadsBankPanel, menu.topBar.currentPanel);
        StoreKitDecorator.instance.answerPaid = true;
        // With answerPaid set, the bead pack adds 50: 10 + 50 = 60.
        menu.beadsBankPanel.itemClick(g.beadPack);
        Assert.Equal("60", g.beads.text);
        Assert.Equal("You got 50 beads!\nYour balance:\n60 beads", Text(menu.beadsBankGratitudePanel, "Content/PurchaseText"));
        menu.beadsBankGratitudePanel.okButtonClick();

        g.view.coinsButton.onClick.Invoke();
        menu.coinsBankPanel.itemClick(g.coinPack);
        Assert.Equal("Buy 1,000 coins\nfor beads?", Text(menu.coinsBankConfirmationPanel, "Content/PurchaseText"));
        Assert.Equal("20", Text(menu.coinsBankConfirmationPanel, "Content/OkButton/Label/Label"));
        // Confirming trades 20 beads for 1,000 coins, leaving 60 - 20 = 40 beads. Amounts are
        // shown with a comma thousands separator.
        menu.coinsBankConfirmationPanel.okButtonClick();
        Assert.Equal(("1,000", "40"), (g.coins.text, g.beads.text));
        Assert.Equal("You got 1,000 coins!\nYour balance:\n1,000 coins", Text(menu.coinsBankGratitudePanel, "Content/PurchaseText"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void UnpaidPurchaseChangesNothingAndAClickDuringAPurchaseIsIgnored()
    {
        GameRun.Start();
        // Set before the scene loads so the bead pack label shows this price.
        StoreKitDecorator.prices["BeadPack_1"] = "0.99";
        GarageScene g = GarageScene.Load();
        BeadsBankPanel bank = g.menu.beadsBankPanel;
        bank.open();
        Assert.Equal("0.99", Text(g.beadPack, "Label/Label"));
        // answerPaid has not been set, so this purchase pays nothing and the bank stays open.
        bank.itemClick(g.beadPack);
        Assert.Equal(0, SettingManager.data.beads);
        Assert.True(bank.isOpened);
        // Setting the pack's interactable turns its Button back on for the next click.
        g.beadPack.interactable = true;
        Assert.True(g.beadPack.GetComponent<Button>().interactable);

        bool clicked = false;
        // The handler clicks the pack again while the first purchase is being reported, only once
        // because of clicked. Beads end at 50, not 100, and nothing about another running purchase
        // is logged. So the nested click is dropped without a message.
        StoreKitDecorator.instance.onPurchaseEvent += (paid, identifier, amount) =>
        {
            if (!clicked) { clicked = true; bank.itemClick(g.beadPack); }
        };
        StoreKitDecorator.instance.answerPaid = true;
        bank.itemClick(g.beadPack);
        Assert.True(clicked);
        Assert.Equal(50, SettingManager.data.beads);
        Assert.DoesNotContain(Host.log, line => line.Contains("another purchase is running"));
        Assert.Empty(Host.errors);
    }
}
