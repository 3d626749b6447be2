/*
 * A button starts a Facebook login prompt, reports the attempt to analytics and plays a click
 * sound. When the login flow calls back, the view hides itself if the player is now logged in and
 * stays visible otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using doodleRace;
using branoren;

public class FacebookView : MonoBehaviour
{
    public Button button;
    public void Start()
    { 
        button.onClick.AddListener(() => 
        {
            onPressButton();
        });
    }

    private void onPressButton()
    {
        FBLogin.PromptForLogin(loginCompleteCallback);
        AnalyticsDecorator.instance.facebookLogin();
        SoundPlayer.instance.play("ButtonClick");
    }

    private void loginCompleteCallback()
    {
        Console.trace("FacebookView::loginCompleteCallback(): " + FBLogin.isLoggedIn);
        
        if ( this.gameObject != null)
        {
            // Shown only while the player is logged out.
            this.gameObject.SetActive( !FBLogin.isLoggedIn );
        }
    }
}
