/*
 * Boots the first scene of a fresh install and checks where it leads: to the daily gift normally,
 * or to the alert when the test purchase setting is on.
 */
using StandIn;
using UnityEngine.SceneManagement;
using Xunit;
using doodleRace;

public class StartTests
{
    static string StartLander(bool testPurchase)
    {
        GameRun.Start();
        Host.RegisterScene("Lander", Example.BuildLander);
        Host.LoadScene("Lander");
        // The flag is set after the scene loads and before any frame runs, so the scene still
        // reads it when it picks the next scene.
        SettingManager.data.testIAP = testPurchase;
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name != "Lander", 10f));
        Assert.Empty(Host.errors);
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void NewInstallGoesToTheDailyGift()
    {
        Assert.Equal("DailyBonus", StartLander(false));
    }

    [Fact]
    public void TestPurchaseSettingGoesToTheAlert()
    {
        Assert.Equal("DailyAlert", StartLander(true));
    }
}
