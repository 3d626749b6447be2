/*
 * Runs the daily bonus scene. Start parents a gift box to the rotatable stand and shows either a
 * season reward panel or the collect button. claimGift plays the box animation, and its completion
 * callback pays out. The payout is a won but unclaimed season's cash prize, which also marks the
 * season received and advances saved cup progress; otherwise it is the daily bonus times the
 * available seasons. The amount goes into SettingManager.data.winning rather than coins, and
 * Update turns drag input into an inertial spin of the stand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace doodleRace 
{
	public class DailyBonus : Level
	{
		/// <summary>
		/// Cached on first access; the getter expects a child named DailyBonusMenu that carries
		/// this component.
		/// </summary>
		private DailyBonusMenu _menu = null;
		public DailyBonusMenu menu 
		{
			get
			{
				if(_menu == null)
				{
					_menu = transform.Find("DailyBonusMenu").GetComponent<DailyBonusMenu>();
				}
				return _menu;
			}
		}

		private DailyBonusBabbleMenu _babbleMenu = null;
		public DailyBonusBabbleMenu babbleMenu
		{
			get
			{
				if(_babbleMenu == null)
				{
					_babbleMenu = transform.Find("DailyBonusBabbleMenu").GetComponent<DailyBonusBabbleMenu>();
				}
				return _babbleMenu;
			}
		}

		private GiftBoxController _giftBox;
		private Transform _standTransform;

		private int _seasonsAvailable = 1;

		public override void applySettings()
		{
			base.applySettings();
		}

		public void claimGift()
		{
			// The handler is attached here and removed again in onExplosionComplete, so it fires
			// for this animation only.
			_giftBox.onCompleteEvent += onExplosionComplete;
			_giftBox.animate();

			SoundPlayer.instance.play("GiftOpen");
		}

        private void onExplosionComplete()
		{
			_giftBox.onCompleteEvent -= onExplosionComplete;
			int finalBonus = 0;
			// Same test as in Start, so the payout matches the panel that was shown there.
			if (ShareData.curSeason != null && ShareData.curSeason.isWin && !ShareData.curSeason.IsAwardReceived) {
				finalBonus = ShareData.curSeason.cashPrize;
				ShareData.curSeason.IsAwardReceived = true;
				GameSaver.SaveSeason (ShareData.curSeason);
				// Moves to the next cup only if the current one is not the campaign's last; on the
				// last cup the saved progress is left as it is.
				if( GameSaver.GameSave.progressCup < CompaingControl.Instance.GetCompaingByNum( GameSaver.GameSave.progressCompaing ).cups.Length-1)
				{
					GameSaver.GameSave.progressCup++;
					GameSaver.GameSave.progressTrack = 0;
				}
				GameSaver.SaveGame ();
			} else {
				finalBonus = SettingManager.instance.getDailyBonus();
				// Example: a daily bonus of 50 with 3 available seasons pays 150.
				finalBonus *= _seasonsAvailable;
			}

			babbleMenu.open(1f, finalBonus);
			menu.nextButton.gameObject.SetActive(true);

			// Held as pending winnings; GrandPrix.Start and Showroom move this amount into coins
			// later.
			SettingManager.data.winning += finalBonus;

			SoundPlayer.instance.play("GiftCollect");
		}
		
		private readonly Rect scrollRect = new Rect(0f, 0f, Screen.width, Screen.height);
		private Vector2 _mouseVelocity = Vector2.zero;
		private Vector2 _lastPosition = Vector2.zero;
		private float _scroll = 155f;

		private void updateInput()
		{
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					
					// Only touches in the Began, Moved or Stationary phase inside the rect are
					// sampled; Ended or Canceled resets the previous position.
					if(scrollRect.Contains(touch.position) && !(touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Moved && touch.phase != TouchPhase.Stationary))
					{
						Vector2 curMousePos = touch.position;
						// A zero _lastPosition means there is no earlier sample, so the first
						// frame of a drag only records the position and adds no velocity.
						if(_lastPosition.sqrMagnitude != 0f)
						{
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
			// The lerp target is _scroll plus an offset, so this adds about 0.35 * 15 * dt of the
			// x velocity; at 60 fps a velocity of 20 turns the stand by 1.75 degrees.
			_scroll = Mathf.Lerp(_scroll, _scroll + _mouseVelocity.x * 0.35f, 15f * Time.smoothDeltaTime);
			// Velocity shrinks by about 1 percent per frame at 60 fps, so the stand keeps coasting
			// after release.
			_mouseVelocity *= 1f - 0.6f * Time.smoothDeltaTime;
			_standTransform.localRotation = Quaternion.AngleAxis(_scroll, Vector3.down);
		}

		public void Update()
		{
			updateInput();
			updateRotation();
		}
		
		public override void Awake()
		{
			base.Awake();

			// Must be found before Update runs, because updateRotation writes to it every frame.
			_standTransform = transform.Find("CarPlatform");
		}

		public override void Start () 
		{
			base.Start();

			// Read once at start and used as the multiplier for the plain daily bonus.
			_seasonsAvailable = Player.SeasonsAvailable();

			babbleMenu.gameObject.SetActive(false);

			GameObject giftPrefab = Resources.Load<GameObject>("Gifts/GiftBoxSmall");
			GameObject gift = Instantiate(giftPrefab);
			_giftBox = gift.GetComponent<GiftBoxController>();
			_giftBox.stateSolid();

			gift.transform.SetParent(_standTransform);
			gift.transform.localPosition = Vector3.zero;
			gift.transform.localRotation = Quaternion.identity;
			gift.transform.localScale = Vector3.one;


			//check for isWin
			if ( ShareData.curSeason != null && ShareData.curSeason.isWin  && !ShareData.curSeason.IsAwardReceived){
				menu.seasonRewardPanel.open( ShareData.curSeason.name );
			}else{
				menu.collectButton.gameObject.SetActive(true);
			}


			
			AnalyticsDecorator.instance.startDailyBonus();
		}
	}
}
