// Test helper: the "Loader", "DailyBonus" and "DailyAlert" scenes as their scripts look them up, and a start of
// the game from "Lander" that runs until it leaves for the next scene.
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using doodleRace;
using static Scene;

public static class MenuScenes
{
    /// <summary>
    /// Starts the game at "Lander" (with restart: the app starts anew on the same device) and returns the scene it
    /// goes to. setup runs after the settings are loaded.
    /// </summary>
    public static string Launch(bool restart = false, System.Action setup = null)
    {
        if (restart)
        {
            GameRun.Restart();
        }
        Host.RegisterScene("Lander", Example.BuildLander);
        Host.RegisterScene("Loader", BuildLoader);
        Host.RegisterScene("DailyBonus", BuildDailyBonus);
        Host.RegisterScene("DailyAlert", BuildDailyAlert);
        Host.LoadScene("Lander");
        setup?.Invoke();
        Host.RunUntil(() => SceneManager.GetActiveScene().name != "Lander", 10f);
        return SceneManager.GetActiveScene().name;
    }

    public static void BuildLoader()
    {
        Loader loader = Add<Loader>(null, "Loader");
        Set(loader, "_loadingText", Add<Text>(loader.transform, "LoadingText"));
        TitlePanel title = Add<TitlePanel>(loader.transform, "TitlePanel");
        Obj(title.transform, "Line_1");
        Obj(title.transform, "Line_2");
        Set(loader, "_titlePanel", title);
    }

    public static void BuildDailyBonus()
    {
        Transform root = Obj(null, "DailyBonus", typeof(DailyBonus)).transform;
        Transform menu = Obj(root, "DailyBonusMenu", typeof(DailyBonusMenu)).transform;
        Transform navigation = Obj(menu, "Navigation").transform;
        Obj(navigation, "BonusButton");
        Obj(navigation, "RewardButton");
        Obj(navigation, "NextButton");
        Transform content = Obj(Obj(menu, "SeasonRewardPanel", typeof(SeasonRewardPanel)).transform, "Content").transform;
        Add<Text>(Obj(content, "Title").transform, "Text");
        Add<Text>(content, "Text");
        Add<Text>(Obj(Obj(root, "DailyBonusBabbleMenu", typeof(DailyBonusBabbleMenu)).transform, "Content").transform, "Text");
        Obj(root, "CarPlatform");
    }

    public static void BuildDailyAlert()
    {
        Transform menu = Obj(Obj(null, "DailyAlert", typeof(DailyAlert)).transform, "DailyAlertMenu", typeof(DailyAlertMenu)).transform;
        DailyAlertPanel panel = Add<DailyAlertPanel>(menu, "AlertPanel");
        Set(panel, "_title", Add<Text>(panel.transform, "Title"));
        Set(panel, "_message", Add<Text>(panel.transform, "Message"));
    }
}
