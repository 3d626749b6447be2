/*
 * Checks that clicking the Facebook button while logged out prompts the login and reports the
 * click once to GameAnalytics and once to Firebase. It also checks that the click sound plays
 * exactly once and that the button stays shown. A frame runs before the click so the view has
 * started.
 */
using System.Linq;
using Firebase.Analytics;
using GameAnalyticsSDK;
using StandIn;
using UnityEngine.UI;
using Xunit;
using doodleRace;

public class FacebookViewTests
{
    [Fact]
    public void TheClickedButtonPromptsTheLoginReportsItClicksAndStaysWhileLoggedOut()
    {
        GameRun.Start();
        FacebookView view = Scene.Add<FacebookView>(null, "FacebookButton");
        view.button = view.gameObject.AddComponent<Button>();
        Host.Frame();

        view.button.onClick.Invoke();
        Assert.Contains(Host.log, line => line.Contains("FBLogin: PromptForLogin"));
        Assert.Equal("design(Facebook:Login)", GameAnalytics.events.Single().ToString());
        Assert.Equal("event Facebook(Event=Login)", FirebaseAnalytics.events.Single().ToString());
        Assert.Single(Host.log, line => line.Contains("SoundPlayer::play(): ButtonClick"));
        Assert.True(view.gameObject.activeSelf);
        Assert.Empty(Host.errors);
    }
}
