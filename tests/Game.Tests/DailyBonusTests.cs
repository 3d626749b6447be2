/*
 * Checks the daily bonus scene: which buttons and panels show, dragging the car stand, claiming
 * the daily gift and a won cup's prize, and when launch offers the scene. Shown gives the active
 * state of the collect button, reward button, next button, season reward panel and bubble, in that
 * order. Claim clicks a button and checks that the bubble with the amount appears between 1.4 and
 * 1.6 s later.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using branoren;
using doodleRace;

public class DailyBonusTests
{
    /// <summary>
    /// The property named Level hides the doodleRace.Level type, so the type is written with its
    /// namespace here.
    /// </summary>
    static DailyBonus Level { get { return (DailyBonus)doodleRace.Level.instance; } }

    static bool[] Shown(DailyBonusMenu m)
    {
        return new[] { m.collectButton, m.rewardButton, m.nextButton, m.seasonRewardPanel.transform, Level.babbleMenu.transform }
            .Select(t => t.gameObject.activeSelf).ToArray();
    }

    /// <summary>Opens the box with the given button click; returns the amount shown once it has opened.</summary>
    static string Claim(Action click)
    {
        click();
        Host.Run(1.4f);
        Assert.False(Level.babbleMenu.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => Level.babbleMenu.gameObject.activeSelf, 0.2f));
        // Once the box has opened, only the next button and the bubble are shown.
        Assert.Equal(new[] { false, false, true, false, true }, Shown(Level.menu));
        return Level.babbleMenu.transform.Find("Content/Text").GetComponent<Text>().text;
    }

    [Fact]
    public void NewPlayerGetsTheGiftInWinningsTurnsTheStandGoesOnAndIsNotOfferedItUntilDue()
    {
        GameRun.Start();
        Assert.Equal("DailyBonus", MenuScenes.Launch());
        Host.Frame();
        DailyBonusMenu menu = Level.menu;
        Assert.Equal(new[] { true, false, false, false, false }, Shown(menu));

        Transform stand = Level.transform.Find("CarPlatform");
        Quaternion before = stand.localRotation;
        // The mouse is held down from x 500 to x 780 in 20-pixel steps, one frame each, which must
        // rotate the stand.
        for (int x = 500; x < 800; x += 20)
        {
            Host.SetMouse(new Vector3(x, 500f, 0f), true);
            Host.Frame();
        }
        Host.SetMouse(Vector3.zero, false);
        Assert.NotEqual(before.y, stand.localRotation.y, 2);

        // The 50 goes to winning, not to coins, which stay at 0, and the audio volume stays at 1.
        Assert.Equal("50", Claim(menu.collectBonusButtonClick));
        Assert.Equal(50, SettingManager.data.winning);
        Assert.Equal((0, 1f), (SettingManager.data.coins, AudioListener.volume));

        menu.nextButtonClick();
        Host.Frame();
        Assert.Equal("DailyBonus", SceneManager.GetActiveScene().name);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Garage", 0.5f));
        Assert.Equal(1f, ScreenOverlay.instance.alpha);
        Assert.Empty(Host.errors);

        Assert.Equal("Garage", MenuScenes.Launch(true));
        // Once the gift is taken, launch goes straight to the garage. Moving dailyBonusTime, which
        // is held in ticks, back 24 hours makes the gift due again.
        Assert.Equal("DailyBonus", MenuScenes.Launch(true, () => SettingManager.data.dailyBonusTime -= TimeSpan.FromHours(24).Ticks));
    }

    /// <summary>The current cup is won and its prize not collected; the daily gift is due too.</summary>
    [Theory]
    [InlineData(0, 1, 0, "500", 100)]
    [InlineData(2, 2, 2, "1,500", 150)]
    public void WonCupPaysItsPrizeOnceAndMovesOnToTheNextCup(int cup, int nextCup, int nextTrack, string prize, int dailyBonus)
    {
        GameRun.Start();
        GameSaver.GameSave.progressCup = cup;
        GameSaver.GameSave.progressTrack = 2;
        // A season entry named after the cup marks it won, while IsAwardReceived stays unset.
        GameSaver.GameSave.seasons.Add(new SeasonSaver { name = "season_" + (cup + 1) });
        GameSaver.SaveGame();
        Assert.Equal("DailyBonus", MenuScenes.Launch(true));
        Host.Frame();
        DailyBonusMenu menu = Level.menu;
        // At first only the season reward panel is shown, and its OK leaves only the reward
        // button.
        Assert.Equal(new[] { false, false, false, true, false }, Shown(menu));
        Assert.Equal(new[] { "Congratulations!", "You have won Season " + (cup + 1) + "!\nHere is your prize." },
            menu.seasonRewardPanel.GetComponentsInChildren<Text>().Select(t => t.text));
        menu.seasonRewardPanel.okButtonClick();
        Assert.Equal(new[] { false, true, false, false, false }, Shown(menu));

        Assert.Equal(prize, Claim(menu.collectRewardButtonClick));
        // The file is read directly, so the check covers the saved progress and award, not just
        // memory.
        Save saved = JsonUtility.FromJson<Save>(File.ReadAllText(GlobalSettings.File_save));
        Assert.Equal(new[] { nextCup, nextTrack }, new[] { saved.progressCup, saved.progressTrack });
        Assert.True(saved.seasons[0].IsAwardReceived);

        // The daily gift is still due on a relaunch, because only the prize was taken.
        Assert.Equal("DailyBonus", MenuScenes.Launch(true));
        Host.Frame();
        Assert.Equal(dailyBonus.ToString(), Claim(Level.menu.collectBonusButtonClick));
        Assert.Equal(dailyBonus, SettingManager.data.winning);
        Assert.Empty(Host.errors);
    }
}
