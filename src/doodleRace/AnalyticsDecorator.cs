/*
 * Forwards game events to two analytics backends, GameAnalytics and Firebase Analytics, after
 * writing a trace line to the game's Console. Callers reach a single lazily created object through
 * the instance property, so they call AnalyticsDecorator.instance.someEvent(...) and keep no state
 * of their own. Most methods report the same fact twice: once as a GameAnalytics progression,
 * design, resource, error or business event, and once as a Firebase event carrying the same values
 * as parameters. GameAnalytics design ids are built by joining parts with colons, while Firebase
 * gets those parts as an event name plus parameter names and values. customEvent and
 * setUserProperty reach only Firebase, transactionGooglePlay reaches only GameAnalytics, and
 * transactionIOS only writes a trace line.
 */
using System;

namespace doodleRace
{
    /// <summary>
    /// Has no per-call state, so every method can be called in any order. The race start, complete
    /// and fail calls are the exception: see startRace.
    /// </summary>
    public class AnalyticsDecorator
    {
        /// <summary>
        /// Stays null until the instance property is first read.
        /// </summary>
        private static AnalyticsDecorator _instance = null;
        /// <summary>
        /// The constructor is private, so the instance property is the only way to get an object.
        /// </summary>
        private AnalyticsDecorator() { }
        /// <summary>
        /// Creates the object on the first read and returns that same object on every later read.
        /// </summary>
        public static AnalyticsDecorator instance { get { if (_instance == null) _instance = new AnalyticsDecorator(); return _instance; } }

        /// <summary>
        /// Sends a GameAnalytics progression Start with the season as the first level and the track
        /// as the second. GameAnalytics matches a later Complete or Fail to this Start by those
        /// same two strings, so completeRace or failRace must receive the identical season and
        /// track values.
        /// </summary>
        public void startRace(string season, string track)
        {
            Console.trace("AnalyticsDecorator::startRace(): " + "season=" + season + ", track=" + track);
            // This call has no score argument, because the finishing position is only known when
            // the race ends.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, season, track);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Race_Start",
                new Firebase.Analytics.Parameter("Season", season),
                new Firebase.Analytics.Parameter("Track", track));
        }

        /// <summary>
        /// Uses the finishing position as the progression score. Firebase receives the same three
        /// values as parameters of Race_Complete, with Position as a numeric parameter rather than
        /// a string.
        /// </summary>
        public void completeRace(string season, string track, int position)
        {
            Console.trace("AnalyticsDecorator::completeRace(): " + "season=" + season + ", track=" + track + ", position=" + position);
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, season, track, position);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Race_Complete",
                new Firebase.Analytics.Parameter("Season", season),
                new Firebase.Analytics.Parameter("Track", track),
                new Firebase.Analytics.Parameter("Position", position));
        }

        /// <summary>
        /// Mirrors completeRace, using Fail status and the Race_Fail event, so a finished race is
        /// reported by exactly one of the two methods.
        /// </summary>
        public void failRace(string season, string track, int position)
        {
            Console.trace("AnalyticsDecorator::failRace(): " + "season=" + season + ", track=" + track + ", position=" + position);
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, season, track, position);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Race_Fail",
                new Firebase.Analytics.Parameter("Season", season),
                new Firebase.Analytics.Parameter("Track", track),
                new Firebase.Analytics.Parameter("Position", position));
        }

        public void startDailyAlert()
        {
            Console.trace("AnalyticsDecorator::startDailyAlert()");
            // Sends a single-level progression named DailyAlert with no second level and no score.
            // The Firebase event has no parameters, so only its name separates start from
            // complete.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "DailyAlert");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("DailyAlert_Start");
        }

        public void completeDailyAlert()
        {
            Console.trace("AnalyticsDecorator::completeDailyAlert()");
            // This must use the same single level as startDailyAlert so GameAnalytics pairs the
            // two events.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "DailyAlert");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("DailyAlert_Complete");
        }

        public void startDailyBonus()
        {
            Console.trace("AnalyticsDecorator::startDailyBonus()");
            // Follows the same single-level start and complete pattern as DailyAlert, under the
            // level DailyBonus.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "DailyBonus");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("DailyBonus_Start");
        }

        public void completeDailyBonus()
        {
            Console.trace("AnalyticsDecorator::completeDailyBonus()");
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "DailyBonus");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("DailyBonus_Complete");
        }

        public void startShowroom()
        {
            Console.trace("AnalyticsDecorator::startShowroom()");
            // The showroom visit is tracked as a progression, so completeShowroom must use the
            // same Showroom level.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Showroom");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Showroom_Start");
        }

        public void completeShowroom()
        {
            Console.trace("AnalyticsDecorator::completeShowroom()");
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Showroom");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Showroom_Complete");
        }

        public void facebookInvite()
        {
            Console.trace("AnalyticsDecorator::facebookInvite()");
            // GameAnalytics splits the design id at colons into hierarchy levels, giving Facebook
            // then Invite. In Firebase, invite, login and logout share the event name Facebook and
            // differ only in the value of their Event parameter.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Facebook:Invite");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Facebook", "Event", "Invite");
        }

        public void facebookLogin()
        {
            Console.trace("AnalyticsDecorator::facebookLogin()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Facebook:Login");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Facebook", "Event", "Login");
        }

        public void facebookLogout()
        {
            Console.trace("AnalyticsDecorator::facebookLogout()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Facebook:Logout");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Facebook", "Event", "Logout");
        }

        public void playControls(SettingData.ControlType control)
        {
            Console.trace("AnalyticsDecorator::playControls(): " + control.ToString());
            // Uses the enum member name as the second level. A member named X gives the design id
            // Controls:X and the Firebase event Controls with Type set to X.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Controls:" + control.ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Controls", "Type", control.ToString());
        }

        public void playLanguage(string locale)
        {
            Console.trace("AnalyticsDecorator::playLanguage(): " + "locale=" + locale);
            // The locale is appended as given, so a locale string that contains a colon would add
            // an extra hierarchy level in GameAnalytics.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Locale:" + locale);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Locale", "Name", locale);
        }

        public void playVehicle(string vehicle)
        {
            Console.trace("AnalyticsDecorator::playVehicle(): " + "vehicle=" + vehicle);
            // Vehicle choice goes to GameAnalytics as Vehicle:name and to Firebase as the event
            // Vehicle with a Name parameter.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Vehicle:" + vehicle);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Vehicle", "Name", vehicle);
        }

        /// <summary>
        /// Only the vehicle and track go into the design id. For example, vehicle V on track 5
        /// gives Unlock:V:5. The coin and bead totals reach only Firebase, as numeric parameters
        /// next to Vehicle and Track.
        /// </summary>
        public void unlockVehicle(string vehicleIndexedName, int currentTrack, int coinsOverall, int beadsOverall)
        {
            Console.trace("AnalyticsDecorator::unlockVehicle(): " + "vehicle=" + vehicleIndexedName + ", currentTrack=" + currentTrack + ", coinsOverall=" + coinsOverall + ", beadsOverall=" + beadsOverall);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Unlock:" + vehicleIndexedName + ":" + currentTrack);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Unlock",
                new Firebase.Analytics.Parameter("Vehicle", vehicleIndexedName),
                new Firebase.Analytics.Parameter("Track", currentTrack),
                new Firebase.Analytics.Parameter("Coins", coinsOverall),
                new Firebase.Analytics.Parameter("Beads", beadsOverall));
        }

        /// <summary>
        /// Works like unlockVehicle, but the second level of the design id is the upgraded
        /// parameter name, for example Upgrade:V:P. The currency totals again go only to Firebase.
        /// </summary>
        public void upgradeVehicle(string vehicleIndexedName, string parameter, int coinsOverall, int beadsOverall)
        {
            Console.trace("AnalyticsDecorator::upgradeVehicle(): " + "vehicle=" + vehicleIndexedName + ", parameter=" + parameter + ", coinsOverall=" + coinsOverall + ", beadsOverall=" + beadsOverall);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Upgrade:" + vehicleIndexedName + ":" + parameter);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Upgrade",
                new Firebase.Analytics.Parameter("Vehicle", vehicleIndexedName),
                new Firebase.Analytics.Parameter("Parameter", parameter),
                new Firebase.Analytics.Parameter("Coins", coinsOverall),
                new Firebase.Analytics.Parameter("Beads", beadsOverall));
        }

        /// <summary>
        /// Does nothing when the condition is true. When it is false, it reports without throwing,
        /// so execution carries on after a failed check.
        /// </summary>
        public void assert(bool condition, string context, string message)
        {
            if (!condition)
            {
                Console.error("AnalyticsDecorator::assert(): " + context + "(" + message + ")");
                // GameAnalytics gets one combined message. For example, context C with message M
                // is sent as C(M) at Error severity.
                GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, context + "(" + message + ")");
                // Firebase uses the context as the parameter name and the message as its value,
                // under the event name Error.
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Error", context, message);
            }
        }

        /// <summary>
        /// Reports on every call, unlike assert. It uses Warning severity in GameAnalytics and a
        /// Firebase Warning event whose parameter name is string.Empty, with the message as its
        /// value.
        /// </summary>
        public void warning(string message)
        {
            Console.warning("AnalyticsDecorator::warning(): " + message);
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Warning, message);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Warning", string.Empty, message);
        }

        /// <summary>
        /// The same shape as warning, at Error severity. It shares the Firebase event name Error
        /// with assert, but has no context as the parameter name.
        /// </summary>
        public void error(string message)
        {
            Console.error("AnalyticsDecorator::error(): " + message);
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, message);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Error", string.Empty, message);
        }

        /// <summary>
        /// The isComplete flag picks both the design suffix and the Firebase event. For example,
        /// slide S with isComplete false gives Tutorial:S:Start and Firebase's predefined
        /// tutorial-begin event with Tutorial set to S.
        /// </summary>
        public void proceedTutorial(SettingData.TutorialSlide slide, bool isComplete)
        {
            Console.trace("AnalyticsDecorator::tutorialProceed(): " + "slide=" + slide + ", isComplete=" + isComplete);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(isComplete ? "Tutorial:" + slide.ToString() + ":Complete" : "Tutorial:" + slide.ToString() + ":Start");
            Firebase.Analytics.FirebaseAnalytics.LogEvent(isComplete ? Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete : Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin,
                "Tutorial", slide.ToString());
        }

        public void rateUsOpen()
        {
            Console.trace("AnalyticsDecorator::rateUsOpen()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateUs:Open");
            // For the RateUs events, the Firebase parameter name carries the action (Open,
            // DontAskAgain, RemindMeLater, Review) and the value is string.Empty.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RateUs", "Open", string.Empty);
        }

        public void rateUsDontAskAgainClick()
        {
            Console.trace("AnalyticsDecorator::rateUsDontAskAgainButtonClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateUs:DontAskAgain");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RateUs", "DontAskAgain", string.Empty);
        }

        public void rateUsRemindMeLaterClick()
        {
            Console.trace("AnalyticsDecorator::rateUsRemindMeLaterButtonClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateUs:RemindMeLater");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RateUs", "RemindMeLater", string.Empty);
        }

        public void rateUsReviewClick()
        {
            Console.trace("AnalyticsDecorator::rateUsReviewButtonClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateUs:Review");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RateUs", "Review", string.Empty);
        }

        /// <summary>
        /// Firebase logs bank events as event Bank with the currency as the parameter name. Opening
        /// the bank sends the value Open.
        /// </summary>
        public void bankCoinsOpen()
        {
            Console.trace("AnalyticsDecorator::coinsBankOpen()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Bank:Coins:Open");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Bank", "Coins", "Open");
        }

        /// <summary>
        /// The design id adds a Click level before the identifier, for example Bank:Coins:Click:P.
        /// Firebase receives only the identifier P as the value of Coins.
        /// </summary>
        public void bankCoinsClick(string identifier)
        {
            Console.trace("AnalyticsDecorator::bankCoinsClick(): " + identifier);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Bank:Coins:Click:" + identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Bank", "Coins", identifier);
        }

        public void topBarCoinsClick()
        {
            Console.trace("AnalyticsDecorator::topBarCoinsClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TopBar:Coins:Click");
            // Top bar, navigation and insufficient-funds events all follow the pattern area, then
            // currency, then action, both in the design id and in Firebase.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("TopBar", "Coins", "Click");
        }

        public void navigationCoinsClick()
        {
            Console.trace("AnalyticsDecorator::navigationCoinsClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Navigation:Coins:Click");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Navigation", "Coins", "Click");
        }

        public void insufficientCoinsOpen()
        {
            Console.trace("AnalyticsDecorator::insufficientCoinsOpen()");
            // Records that the insufficient-coins screen was shown, not a purchase.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Insufficient:Coins:Open");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Insufficient", "Coins", "Open");
        }

        /// <summary>
        /// Mirrors bankCoinsOpen, with Beads as the second level and as the Firebase parameter
        /// name.
        /// </summary>
        public void bankBeadsOpen()
        {
            Console.trace("AnalyticsDecorator::beadsBankOpen()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Bank:Beads:Open");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Bank", "Beads", "Open");
        }

        /// <summary>
        /// Mirrors bankCoinsClick, for example Bank:Beads:Click:P.
        /// </summary>
        public void bankBeadsClick(string identifier)
        {
            Console.trace("AnalyticsDecorator::bankBeadsClick(): " + identifier);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Bank:Beads:Click:" + identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Bank", "Beads", identifier);
        }

        /// <summary>
        /// Mirrors topBarCoinsClick for beads. There is no beads counterpart to
        /// navigationCoinsClick.
        /// </summary>
        public void topBarBeadsClick()
        {
            Console.trace("AnalyticsDecorator::topBarBeadsClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TopBar:Beads:Click");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("TopBar", "Beads", "Click");
        }

        /// <summary>
        /// Mirrors insufficientCoinsOpen for beads.
        /// </summary>
        public void insufficientBeadsOpen()
        {
            Console.trace("AnalyticsDecorator::insufficientBeadsOpen()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Insufficient:Beads:Open");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Insufficient", "Beads", "Open");
        }

        public void multiplayerOpen()
        {
            Console.trace("AnalyticsDecorator::multiplayerOpen()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Multiplayer:Open");
            // Screen-open events pass the action Open as the parameter name and string.Empty as
            // the value, like the RateUs events.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Multiplayer", "Open", string.Empty);
        }

        public void settingsOpen()
        {
            Console.trace("AnalyticsDecorator::settingsOpen()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Settings:Open");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Settings", "Open", string.Empty);
        }

        public void shareEveryplay()
        {
            Console.trace("AnalyticsDecorator::shareEveryplay()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Share:Everyplay");
            // Share events use the event name Share with a Type parameter that names what was
            // shared.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Share", "Type", "Everyplay");
        }

        public void shareRace()
        {
            Console.trace("AnalyticsDecorator::shareRace()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Share:Race");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Share", "Type", "Race");
        }

        public void shareVehicle()
        {
            Console.trace("AnalyticsDecorator::shareVehicle()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Share:Vehicle");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Share", "Type", "Vehicle");
        }

        /// <summary>
        /// The slide string becomes the middle level, so slide S gives Result:S:Open. In Firebase
        /// the parameter name is Open and its value is S.
        /// </summary>
        public void proceedResult(string slide)
        {
            Console.trace("AnalyticsDecorator::proceedResult(): " + slide);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Result:" + slide + ":Open");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Result", "Open", slide);
        }

        /// <summary>
        /// Logs only to Firebase, using the given name as the event name with no parameters.
        /// Nothing is sent to GameAnalytics.
        /// </summary>
        public void customEvent(string name)
        {
            Console.trace("AnalyticsDecorator::customEvent(): " + name);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
        }

        /// <summary>
        /// Always writes the Firebase user property named Progress, set to the given property
        /// value, and logs only that value to the trace.
        /// </summary>
        public void setUserProperty(string name, string property)
        {
            Console.trace("AnalyticsDecorator::setUserProperty(): " + property);
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Progress", property);
        }

        public void adsCharge()
        {
            Console.trace("AnalyticsDecorator::adsCharge()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Charge:Start");
            // Ad events use the event name Ads in Firebase, with the ad kind as the parameter name
            // and the stage as its value, matching the last two design levels.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Charge", "Start");
        }

        public void adsBankFreeCoinsClick()
        {
            Console.trace("AnalyticsDecorator::adsBankFreeCoinsClick()");
            // Free coins from the bank and from the result screen share Ads:Coins and are told
            // apart only by the last level, Start or ResultClick.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Coins:Start");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Coins", "Start");
        }

        public void adsResultFreeCoinsClick()
        {
            Console.trace("AnalyticsDecorator::adsResultFreeCoinsClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Coins:ResultClick");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Coins", "ResultClick");
        }

        public void adsResultMultiplierClick()
        {
            Console.trace("AnalyticsDecorator::adsResultMultiplierClick()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Multiplier:Start");
            // The multiplier offer is reported at two stages: Available when it is shown and Start
            // when it is clicked.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Multiplier", "Start");
        }

        public void adsMultiplierAvailable()
        {
            Console.trace("AnalyticsDecorator::adsMultiplierAvailable()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Multiplier:Available");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Multiplier", "Available");
        }

        public void adsInterstitial()
        {
            Console.trace("AnalyticsDecorator::adsInterstitial()");
            // Interstitial and native ads report that an ad was shown, not that it was clicked.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Interstitial:Show");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Interstitial", "Show");
        }

        public void adsNative()
        {
            Console.trace("AnalyticsDecorator::adsNative()");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Native:Show");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Native", "Show");
        }

        public void adsRemoveClick()
        {
            Console.trace("AnalyticsDecorator::adsRemoveClick()");
            // Records the click on the remove-ads offer, not a completed purchase.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Ads:Remove:Click");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Remove", "Click");
        }

        /// <summary>
        /// Sends a GameAnalytics resource event with Sink flow for the currency Beads. The type is
        /// the item type and the identifier is the item id. Firebase receives the predefined
        /// spend-virtual-currency event with the amount under the Beads parameter.
        /// </summary>
        public void sinkBeads(string type, int amount, string identifier)
        {
            Console.trace("AnalyticsDecorator::sinkBeads(): " + "amount=" + amount + ", identifier=" + identifier);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Beads", amount, type, identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventSpendVirtualCurrency,
                new Firebase.Analytics.Parameter("Beads", amount),
                new Firebase.Analytics.Parameter("Type", type),
                new Firebase.Analytics.Parameter("Identifier", identifier));
        }

        /// <summary>
        /// Same as sinkBeads, with Source flow and Firebase's predefined earn-virtual-currency
        /// event, so beads gained and spent can be balanced per type and identifier.
        /// </summary>
        public void sourceBeads(string type, int amount, string identifier)
        {
            Console.trace("AnalyticsDecorator::sourceBeads(): " + "type=" + type + ", amount=" + amount);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Beads", amount, type, identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventEarnVirtualCurrency,
                new Firebase.Analytics.Parameter("Beads", amount),
                new Firebase.Analytics.Parameter("Type", type),
                new Firebase.Analytics.Parameter("Identifier", identifier));
        }

        /// <summary>
        /// Coin spending, reported the same way as sinkBeads under the currency and parameter name
        /// Coins.
        /// </summary>
        public void sinkCoins(string type, int amount, string identifier)
        {
            Console.trace("AnalyticsDecorator::sinkCoins(): " + "amount=" + amount + ", identifier=" + identifier);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Coins", amount, type, identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventSpendVirtualCurrency,
                new Firebase.Analytics.Parameter("Coins", amount),
                new Firebase.Analytics.Parameter("Type", type),
                new Firebase.Analytics.Parameter("Identifier", identifier));
        }

        /// <summary>
        /// Coin income, reported the same way as sourceBeads.
        /// </summary>
        public void sourceCoins(string type, int amount, string identifier)
        {
            Console.trace("AnalyticsDecorator::sourceCoins(): " + "type=" + type + ", amount=" + amount);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", amount, type, identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventEarnVirtualCurrency,
                new Firebase.Analytics.Parameter("Coins", amount),
                new Firebase.Analytics.Parameter("Type", type),
                new Firebase.Analytics.Parameter("Identifier", identifier));
        }

        /// <summary>
        /// The item type is always the literal Charge, so callers pass only an amount and
        /// identifier. In Firebase the identifier is sent under a parameter named Charge, with no
        /// Type parameter.
        /// </summary>
        public void sinkCharges(int amount, string identifier)
        {
            Console.trace("AnalyticsDecorator::sinkCharges(): " + "amount=" + amount + ", identifier=" + identifier);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Charges", amount, "Charge", identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventSpendVirtualCurrency,
                new Firebase.Analytics.Parameter("Charges", amount),
                new Firebase.Analytics.Parameter("Charge", identifier));
        }

        /// <summary>
        /// Counterpart of sinkCharges, using Source flow and the earn-virtual-currency event.
        /// </summary>
        public void sourceCharges(int amount, string identifier)
        {
            Console.trace("AnalyticsDecorator::sourceCharges(): " + "amount=" + amount + ", identifier=" + identifier);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Charges", amount, "Charge", identifier);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventEarnVirtualCurrency,
                new Firebase.Analytics.Parameter("Charges", amount),
                new Firebase.Analytics.Parameter("Charge", identifier));
        }

        /// <summary>
        /// Reports a Google Play purchase only to GameAnalytics, with item type Purchase and cart
        /// type bank, and passes the receipt data and signature through unchanged.
        /// </summary>
        public void transactionGooglePlay(string productIdentifier, decimal amount, string currency, string receiptPurchaceData, string signature)
        {
            Console.trace("AnalyticsDecorator::transactionGooglePlay(): " + "productIdentifier=" + productIdentifier + ", amount=" + amount + ", currency = " + currency + ", receiptPurchaceData=" + receiptPurchaceData + ", signature=" + signature);
            // Converts the price from major units to minor units, and the int cast drops any
            // fraction. For example, 1.99 becomes 199 and 0.995 becomes 99.
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, (int)(amount * 100), "Purchase", productIdentifier, "bank", receiptPurchaceData, signature);
        }

        public void transactionIOS(string productIdentifier, decimal amount, string currency, string receiptPurchaceData)
        {
            Console.trace("AnalyticsDecorator::transaction(): " + "productIdentifier=" + productIdentifier + ", amount=" + amount + ", currency = " + currency + ", receiptPurchaceData=" + receiptPurchaceData);
        }
    }
}
