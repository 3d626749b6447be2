/*
 * Drives the screens after a race, from the result table through the profit rows to the ad banner,
 * and checks their timings, payouts, sharing, store and ad calls and the exits. Finish boots a
 * fresh install, loads the tutorial track with the requested opponents, runs an optional hook
 * before driving, then drives to the finish. ToProfit moves from the table to the fully revealed
 * profit screen. Buttons and Rows read the active navigation buttons and profit rows as text, and
 * Reached waits for a scene by name.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using doodleRace;
using GA = GameAnalyticsSDK.GameAnalytics;

public class ResultTests
{
    RaceScene race;
    ResultProfit profit;

    /// <summary>A new install races "01-tutorial" alone or against computer cars driven at the given speed.</summary>
    void Finish(int opponents = 0, float opponentSpeed = 0f, Action atStart = null)
    {
        GameRun.Start();
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        SettingManager.instance.init();
        race = RaceScene.Load("01-tutorial", opponents, 1);
        profit = race.menu.resultProfit;
        // The hook runs after the track loads and before driving, so whatever it does to the cars
        // counts toward this race's result.
        atStart?.Invoke();
        race.Drive(opponentSpeed);
    }

    /// <summary>Next on the result table, then the profit rows and buttons.</summary>
    void ToProfit()
    {
        race.menu.resultTable.nextButtonClick();
        // 6 s is long enough for every profit row and the buttons to be revealed.
        Host.Run(6f);
    }

    static string Buttons(MonoBehaviour screen)
    {
        Transform navigation = screen.transform.Find("Navigation");
        // Lists the names of the active children under Navigation in child order, space-separated;
        // an empty string means no button is shown yet.
        return string.Join(" ", Enumerable.Range(0, navigation.childCount).Select(navigation.GetChild).Where(b => b.gameObject.activeSelf).Select(b => b.name));
    }

    string[] Rows()
    {
        // Each active row becomes "name|description|value", read from its three text children.
        return profit.rows.Where(r => r.gameObject.activeSelf).Select(r => string.Join("|", new[] { "Name", "Desc", "Value" }.Select(t => r.transform.Find("Content/" + t + "Text").GetComponent<Text>().text))).ToArray();
    }

    static bool Reached(string scene)
    {
        // Waits up to 4 s of game time for the named scene to become active.
        return Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 4f);
    }

    [Fact]
    public void TheTableShowsItsButtonsThenThePreviewSharesThePictureAndPlaysTheRecording()
    {
        Finish();
        ResultTable table = race.menu.resultTable;
        WinnerShareItemRenderer preview = table.transform.Find("Navigation/ShareButton/Preview/ShareItemRenderer").GetComponent<WinnerShareItemRenderer>();
        Host.Run(0.95f);
        // The table buttons appear between 0.95 and 1.05 s after the finish.
        Assert.Equal("", Buttons(table));
        Host.Run(0.1f);
        Assert.Equal("ShareButton EveryplayButton NextButton", Buttons(table));
        Host.Run(0.6f);
        // The share preview is still empty at 1.65 s, and its share text is set by 1.85 s.
        Assert.Null(preview.texture);
        Host.Run(0.2f);
        Assert.Equal("I finished in place 1 on the track 01-tutorial!", preview.shareText);

        table.tweetButtonClick();
        EtceteraAndroid.ShareIntent share = EtceteraAndroid.shares.Single();
        // Sharing writes the screenshot under the persistent data path and passes that file, the
        // preview's text and the chooser title to the share intent.
        Assert.Equal((preview.shareText, "My race result", Application.persistentDataPath + "/ShareScreenShot.png"), (share.text, share.chooserText, share.pathToImage));
        Assert.True(File.Exists(share.pathToImage));

        table.everyplayButtonClick();
        // With recording off, the recording button only shows the prompt to turn it on; once the
        // setting is on, the same button starts a playback.
        Assert.Equal(("Record your races", 0), (EtceteraAndroid.alerts.Single().title, Everyplay.playbackCount));
        SettingManager.data.everyplayRecordEnabled = true;
        table.everyplayButtonClick();
        Assert.Equal(1, Everyplay.playbackCount);
        table.nextButtonClick();
        Assert.True(!table.gameObject.activeSelf && profit.gameObject.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheProfitPaysTheEarnedRowsAtOnceAndRevealsOneEvery075Seconds()
    {
        Finish(1, atStart: () =>
        {
            // The two collisions, one with an opponent and one with an obstacle, plus the upward
            // velocity below, produce the Targets, Crashes and Air time rows this test expects.
            foreach (GameObject other in new[] { race.opponents[0].gameObject, Scene.Obj(null, "Rock", typeof(Obstacle), typeof(SphereCollider)) })
            {
                race.player.gameObject.SendMessage("OnCollisionEnter", new Collision(Vector3.zero, new ContactPoint[0], other.GetComponent<Collider>()));
            }
            race.player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 8f, 0f);
        });
        race.menu.resultTable.nextButtonClick();
        Host.Frame();
        // The winnings are banked in the first frame after Next, before any row is shown: 100 + 4
        // + 5 + 3 + 15 = 127.
        Assert.Equal(127, SettingManager.data.winning);
        Host.Run(0.4f);
        // After an initial 0.4 s, one row appears every 0.75 s, so the six checks see 0 to 5 rows,
        // and the buttons are still hidden afterwards.
        for (int i = 1; i <= 6; i++)
        {
            Assert.Equal(i - 1, Rows().Length);
            Host.Run(0.75f);
        }
        Assert.Equal("", Buttons(profit));
        Host.Run(5f);
        Assert.Equal(new[] { "Place|1|100", "Air time|2 s|4", "Best lap|" + litebox.RUtils.FloatToTime(ShareData.loadedTrack.bestLapTime) + "|5", "Targets|1|3", "Crashes|1|15", "Total||127" }, Rows());
        Assert.Equal("RetireButton NextButton", Buttons(profit));
        SettingManager.data.charge = 0;
        Host.Run(1f);
        // With no charge left, the retire button is replaced by the charge button within a second.
        Assert.Equal("ChargeButton NextButton", Buttons(profit));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AtSixthPlaceTheOfferMultipliesTheWinningsAndTheFreeCoinsAdAddsARow()
    {
        Finish(5, 60f);
        GameSaver.GameSave.progressCup = 1;
        AdMobDecorator.instance.requestRewardedVideo();
        ToProfit();
        // The best-lap row is compared by name only, since its time and value come from the loaded
        // track.
        Assert.Equal(new[] { "Place|6|12", "Best lap", "Easy driver||10", "Total||27" }, Rows().Select(r => r.StartsWith("Best") ? "Best lap" : r));
        Assert.Equal("DoubleButton RetireButton NextButton", Buttons(profit));
        profit.doubleButtonClick();
        profit.doubleButtonClick();
        Host.Run(0.6f);
        // Only the first double click counts: 27 × 1.5 = 40.5 is banked as 40, and the button is
        // then replaced by the ads button.
        Assert.Equal(40, SettingManager.data.winning);
        Assert.Equal("AdsButton RetireButton NextButton", Buttons(profit));
        AdMobDecorator.instance.showRewarded();
        profit.adsButtonClick();
        Host.Run(0.6f);
        // The loaded video was already used by showRewarded, so this ads click has nothing to show
        // and the environment's normal audio snapshot stays active.
        Assert.Same(Level.instance.environment.normal, AudioMixerSnapshot.current);
        AdMobDecorator.instance.requestRewardedVideo();
        profit.adsButtonClick();
        Host.Run(4.6f);
        Assert.Equal(90, SettingManager.data.winning);
        // With a new video loaded, the ads click adds 50 to the 40, giving 90, and each step adds
        // its own total row.
        Assert.Equal(new[] { "Total|x1.5|40", "Total|+50|90" }, Rows().Skip(4));
        Assert.Equal(3, AdMobDecorator.instance.rewardedShowCount);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ASeventhPlaceThrowsAsTheCommentSays()
    {
        Finish(6, 60f);
        race.menu.resultTable.nextButtonClick();
        Host.Frame();
        Assert.IsType<IndexOutOfRangeException>(Host.errors.Single());
    }

    [Fact]
    public void NextAsksForAReviewPastTrackSixOnceInTwoDaysAndWithoutAdsFadesToTheGarage()
    {
        Finish();
        GameSaver.GameSave.progressCup = 2;
        ToProfit();
        profit.nextButtonClick();
        // With progressCup 2, Next asks for a review once and stays on the profit screen instead
        // of leaving.
        Assert.Equal("Do you like the game?", EtceteraAndroid.reviewPrompts.Single().title);
        EtceteraAndroidManager.askForReviewDontAskAgain();
        EtceteraAndroidManager.askForReviewRemindMeLater();
        EtceteraAndroidManager.askForReviewWillOpenMarket();
        // The review flow reports its opening and then each answer in the order given.
        Assert.Equal(new[] { "RateUs:Open", "RateUs:DontAskAgain", "RateUs:RemindMeLater", "RateUs:Review" }, GA.events.Where(e => e.ToString().Contains("RateUs")).Select(e => e.args[0]));
        Assert.True(profit.gameObject.activeSelf);

        SettingManager.data.isAdRemoved = true;
        profit.nextButtonClick();
        // A second Next does not ask again, and with ads removed it skips the banner and fades
        // through the loader to the garage.
        Assert.Single(EtceteraAndroid.reviewPrompts);
        Assert.True(Reached("Loader") && Reached("Garage"));
        Assert.False(race.menu.resultBanner.gameObject.activeSelf);
    }

    [Fact]
    public void TheBannerShowsANativeAdAndRemoveAdsGoesThroughTheStore()
    {
        Finish();
        AdMobDecorator ads = AdMobDecorator.instance;
        ads.requestNative();
        ads.requestInterstitial();
        ToProfit();
        profit.nextButtonClick();
        ResultBanner banner = race.menu.resultBanner;
        Host.Frame();
        // With a native ad loaded, Next shows the banner in the first frame, not an interstitial.
        Assert.True(banner.gameObject.activeSelf && !profit.gameObject.activeSelf && ads.isNativeShown);
        Assert.Equal(0, ads.interstitialShowCount);
        Host.Run(2.4f);
        // The banner buttons appear between 2.4 and 2.6 s after it opens.
        Assert.Equal("", Buttons(banner));
        Host.Run(0.2f);
        Assert.Equal("RemoveAdsButton NextButton", Buttons(banner));

        StoreKitDecorator.instance.initialize();
        banner.removeAdsButtonClick();
        // Until the store answers that the purchase was paid, removing ads leaves the flag off.
        Assert.False(SettingManager.data.isAdRemoved);
        StoreKitDecorator.instance.answerPaid = true;
        banner.removeAdsButtonClick();
        Assert.True(SettingManager.data.isAdRemoved);
        banner.nextButtonClick();
        // Leaving the banner hides the native ad before the scene change.
        Assert.False(ads.isNativeShown);
        Assert.True(Reached("Loader") && Reached("Garage"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ReplayReloadsTheTrackWhileChargeIsLeftElseGoesToTheGarage()
    {
        Finish();
        SettingManager.data.charge = 1;
        ToProfit();
        profit.replayButtonClick();
        Assert.True(Host.RunUntil(() => !race.player.GetAI().isControlled, 1f));
        Host.Frame();
        // Replay with 1 charge reloads the same track and spends it, leaving 0; the second replay
        // with no charge goes to the garage instead.
        Assert.Equal(("01-tutorial", 0), (SceneManager.GetActiveScene().name, SettingManager.data.charge));
        race.Drive();
        profit = race.menu.resultProfit;
        ToProfit();
        profit.replayButtonClick();
        Assert.True(Reached("Loader") && Reached("Garage"));
        Assert.Empty(Host.errors);
    }
}
