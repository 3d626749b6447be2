/*
 * Shows the post-race earnings and the reward-ad offers. Start builds one item per prize (the
 * finish place and each achievement earned) and adds their amounts to the saved winnings total at
 * once. A coroutine then reveals one table row every 0.75 s and ends with a total row. A second
 * later the next button appears, the 1.5x ad offer may appear, and a one-second poll keeps the
 * charge and retire buttons in step with the battery charge. The free-coins ad button only appears
 * after the 1.5x ad finishes, and each ad bonus writes a new total into the next free row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Prime31;
using litebox;
using static GameSaver;
using branoren;

namespace doodleRace
{
    public class ResultProfit : MonoBehaviour
    {
        /// <summary>
        /// Share of the track's cash prize paid for each finish place, indexed by place minus one:
        /// first place gets all of it and sixth gets an eighth, so a 200 prize at third place pays
        /// 100.
        /// </summary>
        public static readonly float[] priceScale = { 1.0f, 0.75f, 0.5f, 0.375f, 0.25f, 0.125f }; 
        
        [SerializeField] private ScrollRect _table;
        [SerializeField] private ResultItemRenderer _header;
        /// <summary>
        /// Rows are filled strictly in order through _index; rows left over after the total row
        /// stay hidden and later hold the ad bonus rows.
        /// </summary>
        [SerializeField] public ResultItemRenderer[] rows;

        /// <summary>
        /// Next row to fill, shared by the reveal coroutine and both ad completion handlers.
        /// </summary>
        private int _index;
        private List<WinningData> _winningDataList;
        
        private Transform _adsTransform;
        private Transform _doubleTransform;
        private Transform _chargeTransform;
        private Transform _retireTransform;
        private Transform _nextTransform;
        
        #region buttons: next, replay
        public void nextButtonClick()
        {
            // When the review prompt opens, the click stops here, with no navigation and no click
            // sound.
            if (rateUsPrompt())
            {
                AnalyticsDecorator.instance.rateUsOpen();
                return;
            }
            else
            {
                Console.trace("SettingManager.data.isAdRemoved = " + SettingManager.data.isAdRemoved);
                // With ads removed, the scene is left after a fade; otherwise this panel gives way
                // to the result banner.
                if (SettingManager.data.isAdRemoved)
                {
                    // The handler removes itself, so a later fade on the shared overlay will not
                    // load a scene again.
                    ScreenOverlay.instance.addEventListener("complete", onScreenFadeNextComplete);
                    ScreenOverlay.instance.fadeIn(0.35f, 0.0f, true);
                }
                else
                {
                    gameObject.SetActive(false);
                    (Level.instance as GrandPrix).gameMenu.resultBanner.gameObject.SetActive(true);
                }
            }
            SoundPlayer.instance.play("ButtonClick");
        }

        void onScreenFadeNextComplete(CustomEvent customEvent)
        {
            ScreenOverlay.instance.removeEventListener("complete", onScreenFadeNextComplete);
            // A won season whose award has not been taken goes to the daily bonus scene first.
            if (ShareData.curSeason.isWin && !ShareData.curSeason.IsAwardReceived)
            {
                Loader.loadScene("DailyBonus");
            }
            else
            {
                Loader.loadScene("Garage");
            }
        }

        bool rateUsPrompt()
        {
            int progress = 0;

            // Finds the track at the saved campaign, cup and track indices, then looks it up again
            // by name to get its progress through the out parameter.
            Track prevTrack = CompaingControl.Instance.GetTrackByNum(
                GameSave.progressCompaing,
                GameSave.progressCup,
                GameSave.progressTrack);
            prevTrack = CompaingControl.Instance.GetTrackByName(prevTrack.name,out progress);

            System.DateTime time = System.DateTime.Now;
            System.TimeSpan differecne = time.Subtract(SettingManager.data.gameRatedReminder);

            Console.warning("SettingManager.data.gameRated = " + SettingManager.data.gameRated);
            Console.warning("differeceTimeSpan.TotalDays = " + differecne.TotalDays);
            Console.warning("progress = " + progress);
            
            // All three conditions must hold: not yet rated, at least two days since the last
            // reminder, and progress above 6. For example, a reminder three days old with progress
            // 7 opens the prompt.
            if (!SettingManager.data.gameRated && differecne.TotalDays >= 2 && progress > 6)
            {
                Console.warning("Ask for review launched");
                // Stamping the current time restarts the two-day wait, so the prompt does not
                // reappear on the next result screen.
                SettingManager.data.gameRatedReminder = System.DateTime.Now;

                string title = LocaleManager.getString("rate_us_alert_title");
                string message = LocaleManager.getString("rate_us_alert_message");

                EtceteraAndroid.askForReview(0, 0, 0, title, message);
                return true;
            }//--if//
            return false;
        }

        public void replayButtonClick()
        {
            ScreenOverlay.instance.addEventListener("complete", onScreenFadeRetireComplete);
            ScreenOverlay.instance.fadeIn(0.35f, 0.0f, true);
            SoundPlayer.instance.play("ButtonClick");
        }

        void onScreenFadeRetireComplete(CustomEvent customEvent)
        {
            ScreenOverlay.instance.removeEventListener("complete", onScreenFadeRetireComplete);
            // Replay reloads the current scene only while the battery has charge; with no charge
            // it goes to the garage.
            if (SettingManager.data.charge > 0)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
            else
            {
                Loader.loadScene("Garage");
            }
        }
        #endregion

        #region buttons: ads, double
        public void adsButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("adsButtonClick");

            // Stops repeated taps from scheduling a second ad start during the half-second wait.
            if (!IsInvoking("adsStartInvoker"))
            {
                Environment environment = Level.instance.environment;
                // The audio fades to the silence snapshot over the same 0.5 s that the ad start
                // waits.
                environment.silence.TransitionTo(0.5f);
                Invoke("adsStartInvoker", 0.5f);
            }
        }

        void adsStartInvoker()
        {
            Console.trace("ResultProfit::adsStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);
            AnalyticsDecorator.instance.adsResultFreeCoinsClick();

            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                AdMobDecorator.instance.onCompleteEvent += onAdsComplete;
                AdMobDecorator.instance.showRewarded();

                // The free-coins offer is single use; if no ad is ready the button stays visible
                // and the game audio comes back.
                _adsTransform.gameObject.SetActive(false);
            }
            else
            {
                Level.instance.environment.applySettings();
            }//--if--//
        }

        void onAdsComplete(bool isRewarded)
        {
            Console.trace("ResultProfit::onAdsComplete(): isRewarded=" + isRewarded);
            // Unsubscribing at once stops this handler from running again for the 1.5x ad, which
            // raises the same event.
            AdMobDecorator.instance.onCompleteEvent -= onAdsComplete;

            if (isRewarded)
            {
                Console.trace("Get Free Coins!");

                int reward = SettingManager.instance.getAdsReward();
                // The ad reward grows with the number of available seasons; a base of 20 with 3
                // seasons adds 60 coins.
                reward *= Player.SeasonsAvailable();
                SettingManager.data.winning += reward;

                // The bonus goes into the next free row, showing the added coins and the new total
                // in the highlight colour used by total rows.
                ResultItemRenderer resultItemRenderer = rows[_index];
                resultItemRenderer.gameObject.SetActive(true);
                resultItemRenderer.label = LocaleManager.getString("win_total");
                resultItemRenderer.description = "+" + reward;
                resultItemRenderer.coins = SettingManager.data.winning;
                resultItemRenderer.textColor = new Color32(255, 255, 135, 255);

                _index++;
                StartCoroutine(updateTableScroll());
            }//--if--//
            
            Environment environment = Level.instance.environment;
            environment.applySettings();
        }
        //--

        public void doubleButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("doubleButtonClick");

            if (!IsInvoking("doubleStartInvoker"))
            {
                Environment environment = Level.instance.environment;
                environment.silence.TransitionTo(0.5f);
                Invoke("doubleStartInvoker", 0.5f);
            }
        }

        void doubleStartInvoker()
        {
            Console.trace("ResultProfit::doubleStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);
            AnalyticsDecorator.instance.adsResultMultiplierClick();

            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                AdMobDecorator.instance.onCompleteEvent += onDoubleComplete;
                AdMobDecorator.instance.showRewarded();

                _doubleTransform.gameObject.SetActive(false);
            }
            else
            {
                Level.instance.environment.applySettings();
            }//--if--//
        }

        void onDoubleComplete(bool isRewarded)
        {
            Console.trace("ResultProfit::onDoubleComplete(): isRewarded=" + isRewarded);
            AdMobDecorator.instance.onCompleteEvent -= onDoubleComplete;

            if (isRewarded)
            {
                Console.trace("Multiply wins by 1.5!");

                // Multiplies the whole saved total, not just this race's earnings; 150 becomes
                // 225.
                SettingManager.data.winning = Mathf.RoundToInt(SettingManager.data.winning * 1.5f);

                ResultItemRenderer resultItemRenderer = rows[_index];
                resultItemRenderer.gameObject.SetActive(true);
                resultItemRenderer.label = LocaleManager.getString("win_total");
                resultItemRenderer.description = "x1.5";
                resultItemRenderer.coins = SettingManager.data.winning;
                resultItemRenderer.textColor = new Color32(255, 255, 135, 255);

                _index++;
                StartCoroutine(updateTableScroll());
            }//--if--//

            // A new rewarded video is requested and the free-coins button is shown whether or not
            // this ad paid out; that button is only turned on here.
            AdMobDecorator.instance.requestRewardedVideo();

            _adsTransform.gameObject.SetActive(true);
            Environment environment = Level.instance.environment;
            environment.applySettings();
        }
        #endregion

        /// <summary>
        /// Builds the prize list without touching the saved total; Start adds up the amounts. Air
        /// time pays 2 coins per rounded second from one second up, best lap pays 5, each target
        /// hit 3, each crash 15 and easy driving 10.
        /// </summary>
        private void calculateWinnings()
        {
            int cashPrize = ShareData.loadedTrack.cashPrize;
            int finishPosition = ShareData.playerRacer.finishPosition;
            RacerAchievements achievements = ShareData.playerRacer.RacerAchievements;
            
            _winningDataList = new List<WinningData>();
            WinningData winningData;

            winningData = new WinningData("win_place");
            winningData.description = "" + finishPosition;
            // A 100 prize at second place pays 75.
            winningData.amount = Mathf.RoundToInt(cashPrize * priceScale[finishPosition - 1]);
            _winningDataList.Add(winningData);
            
            if (achievements.AirTime >= 1)
            {
                winningData = new WinningData("win_air_time");
                // 4.6 s of air time rounds to 5, shown with the localized seconds format and paid
                // as 10 coins.
                winningData.description = string.Format(LocaleManager.getString("seconds"), Mathf.RoundToInt(achievements.AirTime));
                winningData.amount = Mathf.RoundToInt(achievements.AirTime) * 2;
                _winningDataList.Add(winningData);
            }

            if (achievements.IsBestLap)
            {
                winningData = new WinningData("win_best_lap");
                winningData.description = RUtils.FloatToTime(ShareData.loadedTrack.bestLapTime);
                winningData.amount = 5;
                _winningDataList.Add(winningData);
            }

            if (achievements.HitCount > 0)
            {
                winningData = new WinningData("win_targets");
                winningData.description = "" + achievements.HitCount;
                winningData.amount = achievements.HitCount * 3;
                _winningDataList.Add(winningData);
            }

            if (achievements.CrashCount > 0)
            {
                winningData = new WinningData("win_crashes");
                winningData.description = "" + achievements.CrashCount;
                winningData.amount = achievements.CrashCount * 15;
                _winningDataList.Add(winningData);
            }

            if (achievements.IsEasyDriver)
            {
                winningData = new WinningData("win_easy_driver");
                winningData.description = "";
                winningData.amount = 10;
                _winningDataList.Add(winningData);
            }
        }

        /// <summary>
        /// Reveals one row every 0.75 s. While prize items remain, each fills the next row; the
        /// first row after them becomes the total row, which ends the loop and schedules the
        /// buttons one second later.
        /// </summary>
        private IEnumerator showWinningInvoker()
        {
            foreach (ResultItemRenderer resultItemRenderer in rows)
            {
                yield return new WaitForSeconds(0.75f);
                resultItemRenderer.gameObject.SetActive(true);

                if (_index < _winningDataList.Count)
                {
                    WinningData winningData = _winningDataList[_index];
                    resultItemRenderer.label = LocaleManager.getString(winningData.id);
                    resultItemRenderer.description = winningData.description;
                    resultItemRenderer.coins = winningData.amount;
                    _index++;

                    // Waits for the end of the frame so the scroll sees the row that was just
                    // enabled.
                    yield return new WaitForEndOfFrame();
                    _table.ScrollToBottom();
                }
                else
                {
                    resultItemRenderer.label = LocaleManager.getString("win_total");
                    resultItemRenderer.description = "";
                    // Shows the saved total, which Start already raised by this race's items
                    // before the reveal began.
                    resultItemRenderer.coins = SettingManager.data.winning;
                    resultItemRenderer.textColor = new Color32(255, 255, 135, 255);
                    _index++;

                    yield return new WaitForEndOfFrame();
                    _table.ScrollToBottom();
                    
                    Invoke("showButtonsInvoker", 1.0f);
                    break;
                }
            }
        }
        
        private void showButtonsInvoker()
        {
            // The 1.5x offer is only considered when a rewarded ad is ready.
            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                // The chance of the offer falls as the total grows: 50 coins or fewer always get
                // it, 250 gives 0.5 since (50 - 250) / 400 + 1 = 0.5, and 450 or more never does.
                float chance = Mathf.Clamp01((50.0f - SettingManager.data.winning) / 400.0f + 1);
                Console.trace("Double chance = " + chance);
                _doubleTransform.gameObject.SetActive(Random.value < chance);

                // Reported to analytics only when the offer is actually shown.
                if (_doubleTransform.gameObject.activeSelf)
                {
                    AnalyticsDecorator.instance.adsMultiplierAvailable();
                }
            }//--if--//

            // Polls every second from now on, so the charge and retire buttons follow battery
            // changes while the panel is open.
            InvokeRepeating("chargeUpdateInvoker", 0.0f, 1.0f);
            _nextTransform.gameObject.SetActive(true);
            SoundPlayer.instance.play("ItemShow");
        }

        private void chargeUpdateInvoker()
        {
            // Exactly one of the two is shown: charge when the battery is empty, retire when it
            // has charge. This matches the replay handler's choice between reloading and going to
            // the garage.
            _chargeTransform.gameObject.SetActive(SettingManager.data.charge == 0);
            _retireTransform.gameObject.SetActive(SettingManager.data.charge > 0);
        }

        private void showNextButtonInvoker()
        {
            _nextTransform.gameObject.SetActive(true);
            SoundPlayer.instance.play("ItemShow");
        }

        /// <summary>
        /// Hides every row so the coroutine can reveal them one at a time.
        /// </summary>
        private void prepareTable()
        {
            for (int i = 0; i < rows.Length; i++)
            {
                ResultItemRenderer itemRenderer = rows[i];
                itemRenderer.gameObject.SetActive(false);
            }
        }

        private void askForReviewDontAskAgainEvent()
        {
            Console.warning("askForReviewDontAskAgainEvent");
            AnalyticsDecorator.instance.rateUsDontAskAgainClick();
        }

        private void askForReviewRemindMeLaterEvent()
        {
            Console.warning("askForReviewRemindMeLaterEvent");
            AnalyticsDecorator.instance.rateUsRemindMeLaterClick();
        }

        private void askForReviewWillOpenMarketEvent()
        {
            Console.warning("askForReviewWillOpenMarketEvent");
            AnalyticsDecorator.instance.rateUsReviewClick();
        }

        private void onAlertButtonClicked(string text)
        {
            Console.warning("onAlertButtonClicked(): " + text);
            if (text == "Yes, rate it!")
            {
                SettingManager.data.gameRated = true;
                AnalyticsDecorator.instance.rateUsReviewClick();
            }
            else if (text == "Remind me later")
            {
                AnalyticsDecorator.instance.rateUsRemindMeLaterClick();
            }
            else
            {
                SettingManager.data.gameRated = true;
                AnalyticsDecorator.instance.rateUsDontAskAgainClick();
            }
        }

        /// <summary>
        /// Waits until the end of the frame so the scroll uses a layout that includes the row just
        /// filled.
        /// </summary>
        IEnumerator updateTableScroll()
        {
            yield return new WaitForEndOfFrame();
            _table.ScrollToBottom();
        }

        void Awake()
        {
            // Buttons are found by child name under Navigation; if a child is renamed, its field
            // is left null.
            Transform navigationTransform = transform.Find("Navigation");
            _doubleTransform = navigationTransform.Find("DoubleButton");
            _adsTransform = navigationTransform.Find("AdsButton");
            _chargeTransform = navigationTransform.Find("ChargeButton");
            _retireTransform = navigationTransform.Find("RetireButton");
            _nextTransform = navigationTransform.Find("NextButton");
        }

        void OnEnable()
        {
            // Subscribed on enable and removed on disable, so the static review events only reach
            // this panel while it is enabled.
            EtceteraAndroidManager.askForReviewDontAskAgainEvent += askForReviewDontAskAgainEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent += askForReviewRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarketEvent;
        }

        void OnDisable()
        {
            EtceteraAndroidManager.askForReviewDontAskAgainEvent -= askForReviewDontAskAgainEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= askForReviewRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarketEvent;
        }

        void Start()
        {
            Console.trace("ShareData.loadedTrack.finishPosition = " + ShareData.playerRacer.finishPosition);

            // Every button stays hidden until the reveal finishes.
            _doubleTransform.gameObject.SetActive(false);
            _adsTransform.gameObject.SetActive(false);
            _chargeTransform.gameObject.SetActive(false);
            _retireTransform.gameObject.SetActive(false);
            _nextTransform.gameObject.SetActive(false);

            prepareTable();
            calculateWinnings();

            // Winnings are credited once, here, before the reveal, so the total row already shows
            // the updated value.
            for (int i = 0; i < _winningDataList.Count; i++)
            {
                WinningData winningData = _winningDataList[i];
                SettingManager.data.winning += winningData.amount;
            }

            // The tutorial race-finish flag is set the first time a result screen starts.
            if (!SettingManager.data.tutorialRaceFinish)
            {
                SettingManager.data.tutorialRaceFinish = true;
            }//--if--//

            AnalyticsDecorator.instance.proceedResult("Rewards");
            StartCoroutine(showWinningInvoker());
        }
    }

    /// <summary>
    /// One prize line: id is the locale key shown as the row label, description is the detail text,
    /// and amount is the number of coins it adds.
    /// </summary>
    class WinningData
    {
        public string id;
        public string description;
        public int amount;

        public WinningData(string id)
        {
            this.id = id;
        }
    }
}
