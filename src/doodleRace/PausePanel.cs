/*
 * Controls pause, resume, quit and retire during a Grand Prix race. Start hides the pause button
 * and runs the traffic lights; when they finish, onStartComplete starts the race. The buttons and
 * Escape set the level's pauseGame flag. The pause setter freezes time, and resuming runs the
 * traffic lights again before time restarts in onPauseComplete. Quit and retire open confirmation
 * panels; confirming fades out and reports a failed race, while cancelling shows the traffic
 * lights again.
 */
using branoren;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace doodleRace
{
	public class PausePanel : MonoBehaviour
	{
		private TrafficLights _trafficLights;
		private Transform _pauseTransform;
		private ConfirmationPanel _quitConfirmation;
		private ConfirmationPanel _retireConfirmation;
        /// <summary>
        /// Set by forcePause. When true, onStartComplete pauses the game right after starting the
        /// race.
        /// </summary>
        private bool _isForcePause;
		
		public PausePanel()
		{}

        /// <summary>
        /// Unscaled seconds since the last accepted press. Starting at float.MaxValue lets the
        /// first press through, and adding frame time leaves it at MaxValue.
        /// </summary>
        private float _eventInvalidateInterval = float.MaxValue;
        private void invalidateInputAction()
        {
            _eventInvalidateInterval += Time.unscaledDeltaTime;
        }

        protected bool invalidateEvent()
        {
            // Accepts a press only when more than 0.65 s have passed, and resets the timer when it
            // accepts. The assignment inside the test always yields true. Example: after an
            // accepted press, a press at 0.3 s is rejected and one at 0.9 s is accepted.
            return ( _eventInvalidateInterval > 0.65f ) ? ( _eventInvalidateInterval = 0f ) == 0f : false;
        }

		public bool visible
		{
			get {return gameObject.activeSelf;}
			set {gameObject.SetActive(value);}
		}
		
		private void onPauseComplete()
		{
			// Removing the only handler clears onCompleteEvent, which lifts the guard in the pause
			// setter.
			_trafficLights.onCompleteEvent -= onPauseComplete;
			_trafficLights.deactivate();
			_pauseTransform.gameObject.SetActive(true);
			
			// Time restarts only once the resume countdown ends, not when resume is requested.
			Time.timeScale = 1f;
		}

        public void forcePause()
        {
            _isForcePause = true;
        }

		private void onStartComplete()
		{
			_trafficLights.onCompleteEvent -= onStartComplete;
			_trafficLights.deactivate();
			_pauseTransform.gameObject.SetActive(true);
			
			((GrandPrix) Level.instance).levelRace.StartRace();

            // A pause requested during the start countdown is applied here, once the race is
            // running.
            if (_isForcePause)
            {
                _isForcePause = false;
                pauseButtonClick();
            }
		}
		
		private void onQuitConfirmationEvent(ConfirmationPanel.ActionType actionType)
		{
			Console.trace("PausePanel::onQuitConfirmationEvent(): " + actionType);
			if (actionType == ConfirmationPanel.ActionType.OK)
			{
				MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
				screenOverlay.addEventListener("complete", onScreenFadeQuitComplete);
				ScreenOverlay.instance.fadeIn(0.35f, 0f, true);
				
				AnalyticsDecorator.instance.failRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name, -1);
			}
			else
			{	//: resume game
				// Shows again the traffic lights that quitButtonClick hid.
				_trafficLights.gameObject.SetActive(true);
			}
		}
		
		private void onRetireConfirmationEvent(ConfirmationPanel.ActionType actionType)
		{
			Console.trace("PausePanel::onRetireConfirmationEvent(): " + actionType);
			if (actionType == ConfirmationPanel.ActionType.OK)
			{
				MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
				screenOverlay.addEventListener("complete", onScreenFadeRetireComplete);
				ScreenOverlay.instance.fadeIn(0.35f, 0f, true);
				
				AnalyticsDecorator.instance.failRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name, -1);
			}
			else
			{	//: resume game
				_trafficLights.gameObject.SetActive(true);
			}
		}
		
		public void quitButtonClick()
		{
            if (!invalidateEvent())
                return;

            Console.trace("quitButtonClick()");

			// The traffic lights stay hidden while the confirmation panel is open.
			_trafficLights.gameObject.SetActive(false);
			
			_quitConfirmation.open();
			
			SoundPlayer.instance.play("ButtonClick");
		}

        public void retireButtonClick()
        {
            if (!invalidateEvent())
                return;

            Console.trace("retireButtonClick()");

            _trafficLights.gameObject.SetActive(false);

            _retireConfirmation.open();

            SoundPlayer.instance.play("ButtonClick");
        }
		
		private void onScreenFadeQuitComplete(CustomEvent customEvent)
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			screenOverlay.removeEventListener("complete", onScreenFadeQuitComplete);
			
			Loader.loadScene("Garage");
		}
		
		/// <summary>
		/// Unlike the other buttons, pause is not gated by invalidateEvent.
		/// </summary>
		public void pauseButtonClick()
		{
			Console.trace("pauseButtonClick()");
			
			((GrandPrix) Level.instance).pauseGame = true;
			SoundPlayer.instance.play("ButtonClick");
		}
		
		public void resumeButtonClick()
		{
            if (!invalidateEvent())
                return;

			Console.trace("resumeButtonClick()");
			
			((GrandPrix) Level.instance).pauseGame = false;
			SoundPlayer.instance.play("ButtonClick");
		}

        private void onScreenFadeRetireComplete(CustomEvent customEvent)
        {
            MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
		    screenOverlay.removeEventListener("complete", onScreenFadeRetireComplete);

            // Retiring reloads the current race by its build index while charge is positive. At
            // zero or below, it goes to the Garage instead.
            if (SettingManager.data.charge > 0)
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            else
                Loader.loadScene("Garage");
        }

		public bool pause
		{
			set
			{
				// Any attached handler means a start or resume countdown is running, so pause
				// changes are ignored until it ends.
				if (_trafficLights.onCompleteEvent != null)
					return;

				// Pause state also cannot change while either confirmation panel is open.
				if (_quitConfirmation.isOpened || _retireConfirmation.isOpened)
					return;
				
				if (value)
				{	//// Pause.
					_pauseTransform.gameObject.SetActive(false);
					_trafficLights.pause();
					
					// A timeScale of 0 freezes scaled time. The button timer counts unscaled time,
					// so the gate still advances while paused.
					Time.timeScale = 0f;
				}
				else
				{	//// Resume.
					// Time is not unfrozen here; onPauseComplete does that when the countdown
					// finishes.
					_trafficLights.onCompleteEvent += onPauseComplete;
					_trafficLights.activate();
				}
			}
		}
		
		private void Awake()
		{
			_pauseTransform = transform.Find("PauseButton");
			_trafficLights = transform.Find("TrafficLights").GetComponent<TrafficLights>();
			_quitConfirmation = transform.Find("QuitConfirmation").GetComponent<ConfirmationPanel>();
			_retireConfirmation = transform.Find("RetireConfirmation").GetComponent<ConfirmationPanel>();
		}
		
		private void Start()
		{
			_pauseTransform.gameObject.SetActive(false);
			
			// While this handler is attached the pause setter ignores requests; forcePause queues
			// one instead.
			_trafficLights.onCompleteEvent += onStartComplete;
			_trafficLights.activate();
			
			_quitConfirmation.onCloseEvent += onQuitConfirmationEvent;
			_retireConfirmation.onCloseEvent += onRetireConfirmationEvent;
			_quitConfirmation.gameObject.SetActive(false);
			_retireConfirmation.gameObject.SetActive(false);
		}
		
		private void Update()
		{
            // Runs every frame, before input is read, so the gate measures real time.
            invalidateInputAction();

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape cancels an open confirmation instead of toggling pause.
				if (_quitConfirmation.isOpened || _retireConfirmation.isOpened)
				{
					if (_quitConfirmation.isOpened)
						_quitConfirmation.cancelButtonClick();
					if (_retireConfirmation.isOpened)
						_retireConfirmation.cancelButtonClick();
				}
				else
				{
					((GrandPrix) Level.instance).pauseGame = !((GrandPrix) Level.instance).pauseGame;
					SoundPlayer.instance.play("ButtonClick");
				}
			}
		}
	}
}
