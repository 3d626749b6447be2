/*
 * Runs the loading screen between scenes. Each test registers the Loader scene, requests a target
 * and reads the tip the loader shows. It then checks when the target scene arrives and which ads
 * were requested.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using branoren;
using doodleRace;

public class LoaderTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Asks the loading screen for the target and returns the tip it shows once started.</summary>
    static string Load(string target)
    {
        Loader.loadScene(target);
        // Two frames let the Loader scene come up and start before its tip is read.
        Host.Frame();
        Host.Frame();
        Assert.Equal("Loader", Scene);
        return Object.FindObjectOfType<Text>().text;
    }

    static List<string> Tips()
    {
        // Tips tip_1 to tip_9 come through LocaleManager, so the comparison follows the current
        // language.
        return Enumerable.Range(1, 9).Select(i => LocaleManager.getString("tip_" + i)).ToList();
    }

    [Fact]
    public void ShowsATipRequestsAdsAndLoadsTheTrackAfterThreeSeconds()
    {
        GameRun.Start();
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        // A quit from the paused race leaves time stopped; the loader must still go on.
        Time.timeScale = 0f;
        Assert.Contains(Load("03-mouses_ear"), Tips());
        // The target arrives at about three seconds: still Loader at 2.9, the track within 0.3
        // more.
        Host.Run(2.9f);
        Assert.Equal("Loader", Scene);
        Assert.True(Host.RunUntil(() => Scene == "03-mouses_ear", 0.3f));
        AdMobDecorator ads = AdMobDecorator.instance;
        Assert.Equal(new[] { 1, 1, 1 }, new[] { ads.interstitialRequestCount, ads.nativeRequestCount, ads.rewardedRequestCount });
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void NoInterstitialOrNativeAdForTheGiftOrTheGarageAndEveryTipComesUp()
    {
        GameRun.Start();
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        HashSet<string> shown = new HashSet<string>();
        // Sixty loads alternate Garage and DailyBonus. All nine tips must appear among them, while
        // only rewarded ads are requested, one per load.
        for (int i = 0; i < 60; i++)
        {
            shown.Add(Load(i % 2 == 0 ? "Garage" : "DailyBonus"));
        }
        Assert.Equal(Tips().OrderBy(t => t), shown.OrderBy(t => t));
        AdMobDecorator ads = AdMobDecorator.instance;
        Assert.Equal(new[] { 0, 0, 60 }, new[] { ads.interstitialRequestCount, ads.nativeRequestCount, ads.rewardedRequestCount });
        Assert.Empty(Host.errors);
    }
}
