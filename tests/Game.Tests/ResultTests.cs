using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using doodleRace;

public class ResultTests
{
    ITestOutputHelper o;
    public ResultTests(ITestOutputHelper o) { this.o = o; }
    void Dump() { foreach (var e in Host.errors) o.WriteLine("ERR " + e); Host.errors.Clear(); }

    static void Step(RaceScene s, Car car, ref int next, float speed)
    {
        Vector3 target = s.waypoints[next].transform.position;
        Vector3 pos = car.transform.position;
        float d = speed * Time.deltaTime;
        if (Vector3.Distance(pos, target) <= d) { pos = target; next = (next + 1) % s.waypoints.Count; }
        else pos = Vector3.MoveTowards(pos, target, d);
        car.transform.position = pos;
        Vector3 dir = s.waypoints[next].transform.position - pos;
        if (dir.sqrMagnitude > 0.01f) car.transform.rotation = Quaternion.LookRotation(dir);
    }
    string Act(Transform t) { string r = ""; for (int i = 0; i < t.childCount; i++) r += t.GetChild(i).name + "=" + t.GetChild(i).gameObject.activeSelf + " "; return r; }

    [Fact]
    public void Explore()
    {
        GameRun.Start();
        Host.RegisterScene("Loader", MenuScenes.BuildLoader);
        RaceScene s = RaceScene.Load("01-tutorial", 2, 1);
        Host.RunUntil(() => s.player.GetAI().isControlled, 10f);
        int next = 1;
        Racer r = s.player.GetAI().racer;
        for (int i = 0; i < 60 * 40 && !r.finished; i++) { Host.Frame(); Step(s, s.player, ref next, 40f); }
        Dump();
        Transform nav = s.menu.resultTable.transform.Find("Navigation");
        for (int i = 0; i < 10; i++) { o.WriteLine(Time.time.ToString("0.00") + " " + Act(nav)); Host.Run(0.25f); }
        var rend = nav.Find("ShareButton/Preview/ShareItemRenderer").GetComponent<WinnerShareItemRenderer>();
        o.WriteLine("tex " + rend.texture + " text " + rend.shareText + " cap " + rend.shareCaption);
        s.menu.resultTable.tweetButtonClick();
        s.menu.resultTable.everyplayButtonClick();
        foreach (var sh in Prime31.EtceteraAndroid.shares) o.WriteLine("share " + sh.text + " " + sh.pathToImage + " " + System.IO.File.Exists(sh.pathToImage));
        o.WriteLine("alerts " + Prime31.EtceteraAndroid.alerts.Count + " ts " + Time.timeScale);
        Dump();
        s.menu.resultTable.nextButtonClick();
        AdMobDecorator.instance.requestRewardedVideo();
        Transform pnav = s.menu.resultProfit.transform.Find("Navigation");
        for (int i = 0; i < 30; i++) {
            string rows = "";
            foreach (var row in s.menu.resultProfit.rows) if (row.gameObject.activeSelf) rows += "[" + row.transform.Find("Content/NameText").GetComponent<Text>().text + "|" + row.transform.Find("Content/DescText").GetComponent<Text>().text + "|" + row.transform.Find("Content/ValueText").GetComponent<Text>().text + "]";
            o.WriteLine(Time.time.ToString("0.00") + " win " + SettingManager.data.winning + " " + rows + " " + Act(pnav)); Host.Run(0.25f); }
        Dump();
        s.menu.resultProfit.doubleButtonClick();
        Host.Run(1f);
        o.WriteLine("win " + SettingManager.data.winning + " " + Act(pnav));
        s.menu.resultProfit.adsButtonClick();
        Host.Run(1f);
        o.WriteLine("win " + SettingManager.data.winning + " " + Act(pnav));
        Dump();
        s.menu.resultProfit.nextButtonClick();
        Host.Run(3f);
        o.WriteLine("banner " + s.menu.resultBanner.gameObject.activeSelf + " " + Act(s.menu.resultBanner.transform.Find("Navigation")));
        s.menu.resultBanner.removeAdsButtonClick();
        s.menu.resultBanner.nextButtonClick();
        Host.Run(1f);
        o.WriteLine("scene " + SceneManager.GetActiveScene().name);
        Host.Run(3.5f);
        o.WriteLine("scene " + SceneManager.GetActiveScene().name);
        Dump();
        foreach (var e in GameAnalyticsSDK.GameAnalytics.events) o.WriteLine(e.ToString());
    }
}
