using System;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using GameAnalyticsSDK;
using StandIn;
using Xunit;
using doodleRace;

public class AnalyticsTests
{
    static AnalyticsDecorator Analytics { get { return AnalyticsDecorator.instance; } }

    /// <summary>The events each service got since the last call, as the stand-ins print them.</summary>
    static string Sent()
    {
        // With no events on either side the result is " | ", which is what the passing-assert case
        // expects.
        string sent = string.Join("; ", GameAnalytics.events) + " | " + string.Join("; ", FirebaseAnalytics.events);
        GameAnalytics.events.Clear();
        FirebaseAnalytics.events.Clear();
        return sent;
    }

    [Fact]
    public void ARaceStartReportsTheBankedWinningsTheChargeAndTheStart()
    {
        GameRun.Start();
        RaceScene.Load();
        SettingManager.data.winning = 40;
        // Drops what the start and scene load sent, so the assertion sees only the race start's
        // own events.
        Sent();
        // Runs the host until GameAnalytics has a progression event, with 15 as the limit. The
        // resource events come before it in the same list.
        Assert.True(Host.RunUntil(() => GameAnalytics.events.Any(e => e.kind == "progression"), 15f));
        // The 40 set as winnings shows up as a Coins source tagged Reward and Gameplay. Then one
        // Charge is sunk, then the start of season_1 on 02-country_road is reported. Firebase gets
        // the same three under its own event names.
        Assert.Equal("resource(Source, Coins, 40, Reward, Gameplay); resource(Sink, Charges, 1, Charge, Gameplay); progression(Start, season_1, 02-country_road)"
            + " | event earn_virtual_currency(Coins=40, Type=Reward, Identifier=Gameplay); event spend_virtual_currency(Charges=1, Charge=Gameplay)"
            + "; event Race_Start(Season=season_1, Track=02-country_road)", Sent());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EveryReporterSendsOneEventToEachServiceSaveTheOnesMeantForOne()
    {
        GameRun.Start();
        // DeclaredOnly keeps inherited methods out. Each reporter gets "x" for strings, false for
        // bools, and Activator.CreateInstance for the rest, which is zero for numbers and enums.
        foreach (MethodInfo reporter in typeof(AnalyticsDecorator).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            reporter.Invoke(Analytics, reporter.GetParameters().Select(p => p.ParameterType == typeof(string) ? "x"
                : p.ParameterType == typeof(bool) ? false : Activator.CreateInstance(p.ParameterType)).ToArray());
            // Expected counts as "GameAnalytics Firebase": transactionIOS reaches neither,
            // transactionGooglePlay only GameAnalytics, customEvent and setUserProperty only
            // Firebase, and every other reporter one each.
            string expected = reporter.Name == "transactionIOS" ? "0 0" : reporter.Name == "transactionGooglePlay" ? "1 0"
                : reporter.Name == "customEvent" || reporter.Name == "setUserProperty" ? "0 1" : "1 1";
            // The name on both sides makes a failure message show which reporter sent the wrong
            // counts.
            Assert.Equal(reporter.Name + " " + expected, reporter.Name + " " + GameAnalytics.events.Count + " " + FirebaseAnalytics.events.Count);
            // Clears both lists so the next reporter's counts start at zero.
            Sent();
        }
    }

    [Fact]
    public void ReportersPassTheirParameters()
    {
        GameRun.Start();
        Analytics.completeRace("season_2", "05-desert_loop", 2);
        Analytics.failRace("season_2", "05-desert_loop", -1);
        Assert.Equal("progression(Complete, season_2, 05-desert_loop, 2); progression(Fail, season_2, 05-desert_loop, -1)"
            + " | event Race_Complete(Season=season_2, Track=05-desert_loop, Position=2); event Race_Fail(Season=season_2, Track=05-desert_loop, Position=-1)", Sent());
        Analytics.unlockVehicle("03-Cart", 4, 900, 12);
        Analytics.proceedTutorial(SettingData.TutorialSlide.NitroPractise, true);
        Assert.Equal("design(Unlock:03-Cart:4); design(Tutorial:NitroPractise:Complete)"
            + " | event Unlock(Vehicle=03-Cart, Track=4, Coins=900, Beads=12); event tutorial_complete(Tutorial=NitroPractise)", Sent());
        Analytics.sinkBeads("Upgrade", 20, "Speed");
        Analytics.sourceCoins("IAP", 500, "coins_pack");
        Assert.Equal("resource(Sink, Beads, 20, Upgrade, Speed); resource(Source, Coins, 500, IAP, coins_pack)"
            + " | event spend_virtual_currency(Beads=20, Type=Upgrade, Identifier=Speed); event earn_virtual_currency(Coins=500, Type=IAP, Identifier=coins_pack)", Sent());
        // 1.999 EUR reaches GameAnalytics as 199: the price goes over in hundredths with the rest
        // cut off, not rounded (199.9 gives 199). The iOS purchase sends nothing, and Firebase
        // gets neither purchase.
        Analytics.transactionGooglePlay("beads_pack", 1.999m, "EUR", "receipt", "signature");
        Analytics.transactionIOS("beads_pack", 0.99m, "USD", "receipt");
        Assert.Equal("business(EUR, 199, Purchase, beads_pack, bank, receipt, signature) | ", Sent());
    }

    [Fact]
    public void AssertReportsOnlyAFailureAndWarningAndErrorReportAtTheirSeverity()
    {
        GameRun.Start();
        Analytics.assert(true, "LoadingGame", "fine");
        // A passing assert sends nothing to either service.
        Assert.Equal(" | ", Sent());
        Analytics.assert(false, "LoadingGame", "_gameSave is null");
        Analytics.warning("slow");
        Analytics.error("broken");
        // The failed assert goes to GameAnalytics at Error severity as "category(message)", and to
        // Firebase as an Error event keyed by the category. Warning and error use an empty key.
        Assert.Equal("error(Error, LoadingGame(_gameSave is null)); error(Warning, slow); error(Error, broken)"
            + " | event Error(LoadingGame=_gameSave is null); event Warning(=slow); event Error(=broken)", Sent());
    }
}
