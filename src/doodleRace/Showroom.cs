/*
 * Garage scene controller. It shows coins and beads in the top bar, credits pending winnings, sets
 * up Facebook and the store, and lets the player spin the car stand by dragging. Winnings are
 * added to coins in Awake, but the bar first shows coins minus winnings; the full total appears
 * only after the opening fade, when winnings are cleared. A debug console callback edits coins,
 * beads, charge and saved campaign progress, shows or requests ads, and loads scenes. Each
 * 5-second battery refresh also reselects the car in the current garage slot.
 */
using System;
using Facebook.Unity;

using UnityEngine;
using UnityEngine.SceneManagement;
using branoren;

namespace doodleRace 
{
	public class Showroom : Level
	{
		private ShowroomMenu _showroomMenu = null;
		public ShowroomMenu showroomMenu 
		{
			get
			{
				if(_showroomMenu == null)
				{
					_showroomMenu = transform.Find("GarageMenu").GetComponent<ShowroomMenu>();
				}
				return _showroomMenu;
			}
		}

		private ShowroomTutorial _tutorial = null;
		public ShowroomTutorial tutorial 
		{
			get
			{
				if(_tutorial == null)
				{
					_tutorial = transform.GetComponent<ShowroomTutorial>();
				}
				return _tutorial;
			}
		}

		/// <summary>
		/// Overrides the throwing base setters, so values set through Level.instance reach the top
		/// bar.
		/// </summary>
		public override int beads
		{
			set { showroomMenu.topBar.beads = value; }
		}
		
		public override int coins
		{
			set { showroomMenu.topBar.coins = value; }
		}

		public override void applySettings()
		{
			base.applySettings();

			environment.applySettings();
			showroomMenu.applyLocale();
		}

		/// <summary>
		/// After each charge refresh, the car in the current garage slot is selected again.
		/// </summary>
		protected override void chargeBatteryInvoker()
		{
			base.chargeBatteryInvoker();

			GarageView garage = showroomMenu.navigationBar;
			
			garage.OnSelectCar(garage.garage.garageSlot);
		}

		/// <summary>
		/// Covers the whole screen at the size it had when this object was created.
		/// </summary>
		private readonly Rect scrollRect = new Rect(0f, 0f, Screen.width, Screen.height);
		private Vector2 _mouseVelocity = Vector2.zero;
		private Vector2 _lastPosition = Vector2.zero;
		private float _scroll = 155f;

		private Transform _standTransform;
		
		private void updateInput()
		{
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					
					// Only touches in the Began, Moved or Stationary phase inside the rect are
					// sampled; Ended or Canceled clears the previous position.
					if(scrollRect.Contains(touch.position) && !(touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Moved && touch.phase != TouchPhase.Stationary))
					{
						Vector2 curMousePos = touch.position;
						// A zero position stands for no previous sample, so the first frame of a
						// drag sets the position without a jump in velocity.
						if(_lastPosition.sqrMagnitude != 0f)
						{
							// Blends toward this frame's pixel delta with a weight of 15 * dt,
							// about 0.25 at 60 fps.
							_mouseVelocity = Vector2.Lerp(_mouseVelocity, curMousePos - _lastPosition, 15f * Time.deltaTime);
						}
						
						_lastPosition = curMousePos;
					}
					else
					{
						_lastPosition = Vector2.zero;
					}
				}
				else
				{
					_lastPosition = Vector2.zero;
				}
			}
			else
			{
				if(scrollRect.Contains(Input.mousePosition) && Input.GetMouseButton(0))
				{
					Vector2 curMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					if(_lastPosition.sqrMagnitude != 0f)
					{
						_mouseVelocity = Vector2.Lerp (_mouseVelocity, curMousePos - _lastPosition, 15f * Time.deltaTime);
					}
					
					_lastPosition = curMousePos;
				}
				else
				{
					_lastPosition = Vector2.zero;
				}
			}
		}

		private void updateRotation()
		{
			// Adds about 5.25 * dt * velocity.x degrees; at 60 fps a velocity of 40 pixels turns
			// the stand 3.5 degrees.
			_scroll = Mathf.Lerp(_scroll, _scroll + _mouseVelocity.x * 0.35f, 15f * Time.smoothDeltaTime);
			// Multiplies velocity by about 0.99 per frame at 60 fps, so the stand keeps coasting
			// after release.
			_mouseVelocity *= 1f - 0.6f * Time.smoothDeltaTime;
			_standTransform.localRotation = Quaternion.AngleAxis(_scroll, Vector3.down);
		}

		private void onConsoleCommandExecute(string[] commandArgs)
		{
			// commandArgs[0] is the command word and any further entries are its arguments.
			switch(commandArgs[0])
			{
				case "?":
				{
					string log =	"Console command list:\n" +
						" - ads 'value' - shows ads [r, i].\n" +
							" - ads-get - requests ads [r, i].\n" +
							" - beads 'value' - updates player's beads amount.\n" +
							" - charge 'value' - updates player's battery [0 - 10].\n" +
							" - clear - clears console.\n" +
							" - coins 'value' - updates player's coins amount.\n" +
							" - load 'value' - loads track by it name.\n" +
							" - notify 'value' - fires notification after one minute (1), or cancels it and resets app icon budge number (0).\n" +
							" - reset - deletes all player's data.\n" +
							" - send-score - send player's progress to server.";
					Console.warning(log);
					break;
				}
				
				case "ads":
				{
					// Arguments other than r and i are ignored.
					if(commandArgs.Length > 1)
					{
						string value = commandArgs[1];
						switch(value)
						{
							case "r":
								AdMobDecorator.instance.showRewarded();
								break;
							case "i":
								AdMobDecorator.instance.showInterstitial();
								break;
						}
					}
					break;
				}

				case "ads-get":
				{
					if(commandArgs.Length > 1)
					{
						string value = commandArgs[1];
						switch(value)
						{
							case "r":
								AdMobDecorator.instance.requestRewardedVideo();
								break;
							case "i":
								AdMobDecorator.instance.requestInterstitial();
								break;
						}
					}
					break;
				}
				
				case "charge":
				{
					if(commandArgs.Length > 1)
					{
						// Non-numeric values are ignored; a parsed value is stored as given.
						int charge = 0;
						if(int.TryParse(commandArgs[1], out charge))
						{
							SettingManager.data.charge = charge;
						}
					}
					break;
				}
				
				case "clear":
				{
					Console.instance.clear();
					break;
				}
				
				case "coins":
				{
					if(commandArgs.Length > 1)
					{
						int coins = 0;
						if(int.TryParse(commandArgs[1], out coins))
						{
							// The saved value is pushed to the top bar through the overridden
							// coins setter.
							SettingManager.data.coins = coins;
							this.coins = SettingManager.data.coins;
						}
					}
					break;
				}
			
				case "beads":
				{
					if(commandArgs.Length > 1)
					{
						int beads = 0;
						if(int.TryParse(commandArgs[1], out beads))
						{
							SettingManager.data.beads = beads;
							this.beads = SettingManager.data.beads;
						}
					}
					break;
				}
				
				case "level":
				{
					
					if(commandArgs.Length > 1){
						int levelNum = 0;
						
						if(int.TryParse(commandArgs[1], out levelNum))
						{

							// The target is clamped to the range from 0 to the total track count.
							levelNum = Mathf.Clamp(levelNum, 0, CompaingControl.Instance.GetAllTracks().Count);
							
							// Starts from the saved cup and track, at that track's place among all
							// tracks.
							int curCup = GameSaver.GameSave.progressCup;
							int curTrack = GameSaver.GameSave.progressTrack;
							// Each pass marks the current track as won. Example: if the saved
							// track's ID is 3 and the target is 5, the loop runs for j = 2, 3 and
							// 4, which is three passes.
							for (int j = CompaingControl.Instance.GetTrackIDByNum(0, curCup, curTrack) - 1; j < levelNum; j++) {
								Cup cup = CompaingControl.Instance.GetCupByNum(0, curCup);
								// A track before a cup's last one gets placeholder best times of
								// 99 minutes, and progress moves to the next track.
								if( curTrack < cup.tracks.Length-1 ){
									Track track = CompaingControl.Instance.GetTrackByNum(0, curCup, curTrack);
									track.finishPosition = 1;
									track.isWin = true;
									track.bestLapTime = 99 * 60;
									track.bestRaceTime = 99 * 60;
									curTrack++;
									GameSaver.SaveTrack(track);
								}else{
									// On a cup's last track the cup is also marked won, and
									// progress moves to the next cup's first track unless this is
									// the campaign's last cup.
									Track track = CompaingControl.Instance.GetTrackByNum(0, curCup, curTrack);
									track.finishPosition = 1;
									track.isWin = true;
									GameSaver.SaveTrack(track);
									
									Cup cupForSave = CompaingControl.Instance.GetCupByNum(0, curCup);
									cupForSave.isWin = true;
									GameSaver.SaveSeason(cupForSave);
									if( curCup < CompaingControl.Instance.GetCompaingByNum(0).cups.Length-1 ){
										curCup++;
										curTrack = 0;
									}
								}
							}
							
							// The edited progress is saved and then loaded back.
							GameSaver.GameSave.progressCup = curCup;
							GameSaver.GameSave.progressTrack = curTrack;
							GameSaver.SaveGame();
							GameSaver.LoadGame();
						}
					}
					break;
				}
				
				case "load":
				{
					if(commandArgs.Length > 1)
					{
						string levelName = commandArgs[1];
						SceneManager.LoadScene(levelName);
					}
					break;
				}
				
				case "notify":
				{
					break;
				}
				
				case "reset":
				{
					// Deletes the save file and resets the settings data.
					BinarySaver.Delete(GlobalSettings.File_save);

					SettingManager.instance.resetData();
					break;
				}

				case "send-score":
				{
					if(FBLogin.isLoggedIn)
					{
						// Requires four arguments after the command; any argument that fails to
						// parse is sent as 0.
						if(commandArgs.Length > 4)
						{
							int followers = 0;
							int coins = 0;
							int diamonds = 0;
							int merit = 0;
							
							int.TryParse(commandArgs[1], out followers);
							int.TryParse(commandArgs[2], out coins);
							int.TryParse(commandArgs[3], out diamonds);
							int.TryParse(commandArgs[4], out merit);
							
							RequestService.instance.sendPostScore(FBDataManager.instance.userIdentifier, followers, coins, diamonds, merit);
						}
					}
					else
					{
						Console.warning("Player is not logged in to Facebook");
					}
					break;
				}
				
				default:
				{
					Console.warning("Unknown command: \"" + string.Join(" ", commandArgs) + "\"");
					break;
				}
			}
		}

		public override void Awake()
		{
			base.Awake();

			// Coins are credited here, but winnings stay set until the opening fade completes,
			// when the bar is updated to the full total.
			if(SettingManager.data.winning > 0)
			{
				AnalyticsDecorator.instance.sourceCoins("Reward", SettingManager.data.winning, "Gameplay");
				SettingManager.data.coins += SettingManager.data.winning;
			}

			// Facebook is initialized on the first entry; later entries only activate the app.
			if(!FBLogin.isInitialized)
			{
				FBLogin.init(null);
			}
			else
			{
				Facebook.Unity.FB.ActivateApp();
			}

			_standTransform = transform.Find("CarPlatform");

			Console.setExecuteCommandCallback(onConsoleCommandExecute);
		}
		
		public override void OnApplicationPause (bool pause)
		{
			base.OnApplicationPause (pause);

			// A pending delayed unpause is cancelled first, so it cannot undo a pause that follows
			// a quick resume.
			if(IsInvoking("socialPauseDelay"))
			{
				CancelInvoke("socialPauseDelay");
			}

			if(pause)
			{
				SocialDecorator.instance.pause = true;
			}
			else
			{
				// The social pause is cleared 0.25 seconds after resume, not at once.
				Invoke("socialPauseDelay", 0.25f);
				
				if(Facebook.Unity.FB.IsInitialized)
				{
					Facebook.Unity.FB.ActivateApp();
				}
			}
		}

		private void socialPauseDelay()
		{
			SocialDecorator.instance.pause = false;
		}
		
		public override void Start()
		{
			base.Start();

			Console.trace("SettingManager.data.coins = " + SettingManager.data.coins + ", SettingManager.data.winning = " + SettingManager.data.winning);

			if(!StoreKitDecorator.instance.isInitialized)
			{
				StoreKitDecorator.instance.initialize();
			}

			Console.warning("SettingManager.data.gameSessionCount = " + SettingManager.data.gameSessionCount);
			// Authentication is attempted only while no game session has been counted yet.
			if(SettingManager.data.gameSessionCount == 0)
			{
				Console.warning("SocialDecorator.instance.isAuthenticated = " + SocialDecorator.instance.isAuthenticated);
				if(!SocialDecorator.instance.isAuthenticated)
				{
					SocialDecorator.instance.authenticate();
				}
			}
		
			beads = SettingManager.data.beads;
			// Shows the balance without the winnings credited in Awake.
			coins = SettingManager.data.coins - SettingManager.data.winning;
			
			AnalyticsDecorator.instance.startShowroom();
			
			if(SettingManager.data.charge == 0)
			{
				showroomMenu.chargePanel.open();
			}
			
			ScreenOverlay.instance.addEventListener("complete", onScreenFadeComplete);
		}
		
		private void onScreenFadeComplete(branoren.CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeComplete);
			
			// Shows the full balance and clears winnings, so the credit is shown only once.
			if(SettingManager.data.winning > 0)
			{
				coins = SettingManager.data.coins;
				SettingManager.data.winning = 0;
			}
		}
		
		public void Update()
		{
			// Dragging is ignored while a top bar panel is open, but rotation keeps running so any
			// spin slows to a stop.
			if(showroomMenu.topBar.currentPanel == null)
			{
				updateInput();
			}
			updateRotation();
		}
	}
}
