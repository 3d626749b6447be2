/*
 * Builds the active Control for the player's car and drives it each frame. InitControl picks a
 * scheme from the saved setting on Android and iPhone, or keyboard control elsewhere, enables the
 * matching UI panel and hooks the car's booster event. OnBoosterAction updates the action button:
 * a new booster runs a one-second spin of random icons in a coroutine before the real icon appears
 * and the button becomes usable. Update passes the control's vector to the car unless movement is
 * disabled or time is stopped.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using doodleRace;

public partial class ControlController : MonoBehaviour
{
	public Transform 				steeringWheel;
	public Transform 				swipe;
	public Transform 				touch;
	public Transform				joystick;
	
	public bool 					autoGas;
	public bool 					flipControl;
	
	public Car						car;
	
	public Sprite[]					actions;
	Image							_actionIcon;
	
	Control							curControl;
	/// <summary>
	/// Index of the last icon shown in the spin, so consecutive random icons differ; -1 before the
	/// first one.
	/// </summary>
	int								_actionIndex = -1;
	
	public Control 					controls
	{
		get{ return curControl; }
	}
	
	public Sprite GetActionSprite()
	{
		// Random.Range with ints excludes the upper bound, giving 0..Length-1. The redraw loop
		// needs at least two sprites to find an index different from the last.
		int index = UnityEngine.Random.Range(0, actions.Length);
		while(index == _actionIndex)
		{
			index = UnityEngine.Random.Range(0, actions.Length);
		}
		
		_actionIndex = index;
		return actions[index];
	}
	
	public void SetActionSprite(Sprite sprite)
	{
		// The icon lookup is cached on first use, so InitControl must have set curControl before
		// this runs.
		if(_actionIcon == null)
		{
			_actionIcon = curControl._action.Find("Icon").GetComponent<Image>();
		}
		
		if(sprite != null)
		{
			_actionIcon.gameObject.SetActive(true);
			_actionIcon.sprite = sprite;
		}
		else
		{
			_actionIcon.gameObject.SetActive(false);
			_actionIcon.sprite = null;
		}
	}
	
	public Sprite GetActionSpriteByName(string name)
	{
		for(int i=0; i<actions.Length; i++)
		{
			Sprite s = actions[i];
			// Sprites are named action_ followed by the booster name; a missing sprite throws
			// instead of returning null.
			if(s.name == "action_" + name) return s;
		}
		
		throw new UnityException("Cannot find sprite for action 'action_" + name + "'.");
	}
	
	public void Init(Car car)
	{
		this.car = car;
		
		InitControl();
	}
	
	public void InitControl()
	{
		{
			// Only mobile platforms read the control setting. Each case shows its own panel, hides
			// the other three and wires the RectTransforms it finds by child name.
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				switch(SettingManager.data.control)
				{
				case SettingData.ControlType.SteeringWheel:
					steeringWheel.gameObject.SetActive(true);
					swipe.gameObject.SetActive(false);
					touch.gameObject.SetActive(false);
					joystick.gameObject.SetActive(false);
					
					RuderControl ruderControl = new RuderControl();
					ruderControl._rudder = steeringWheel.Find("Rudder") as RectTransform;
					ruderControl._gas = steeringWheel.Find("Nitro") as RectTransform;
					ruderControl._nitro = steeringWheel.Find("Nitro") as RectTransform;
					ruderControl._action = steeringWheel.Find("Action") as RectTransform;
					ruderControl.RootTransform = steeringWheel;
					curControl = ruderControl;
					break;
					
					
				case SettingData.ControlType.Joystick:
					steeringWheel.gameObject.SetActive(false);
					swipe.gameObject.SetActive(false);
					touch.gameObject.SetActive(false);
					joystick.gameObject.SetActive(true);
					
					// Joystick mode reuses TouchControl with the joystick panel's Left and Right
					// buttons.
					TouchControl joystickControl = new TouchControl();
					joystickControl._left = joystick.Find("Left") as RectTransform;
					joystickControl._right = joystick.Find("Right") as RectTransform;
					joystickControl._action = joystick.Find("Action") as RectTransform;
					joystickControl.RootTransform = joystick;
					curControl = joystickControl;
					break;
					
				case SettingData.ControlType.Touch:
					steeringWheel.gameObject.SetActive(false);
					swipe.gameObject.SetActive(false);
					touch.gameObject.SetActive(true);
					joystick.gameObject.SetActive(false);
					
					TouchControl touchControl = new TouchControl();
					touchControl._left = touch.Find("Left") as RectTransform;
					touchControl._right = touch.Find("Right") as RectTransform;
					touchControl._action = touch.Find("Action") as RectTransform;
					touchControl.RootTransform = touch;
					curControl = touchControl;
					break;
				}
			}
			else
			{
				// Other platforms steer by keyboard but use the touch panel's Action button, and
				// its root for showing and hiding.
				curControl = new KeyboardControl();
				curControl._action = touch.Find("Action") as RectTransform;
				curControl.RootTransform = touch;
			}
		}
		curControl.car = car;
		// Gas is forced on for every scheme, whatever the autoGas field holds.
		curControl.autoGas = true;
		
		car.OnBoosterAction += OnBoosterAction;
		
		// Init runs last because it reads car, which was just assigned.
		curControl.Init();
		
		// On the tutorial track the hint animations are enabled, and the action button and
		// controls start hidden.
		if(ShareData.loadedTrack.name == "01-tutorial")
		{
			ElementAccentuator[] hints = curControl.RootTransform.GetComponentsInChildren<ElementAccentuator>(true);
			foreach(ElementAccentuator hint in hints)
			{
				hint.enabled = true;
			}
			
			curControl._action.gameObject.SetActive(false);
			ShowControls(false);
		}
	}
	
	void OnBoosterAction(BoosterAction boosterAction, bool isQuantityUpdate)
	{
		// Booster events from non-player cars are ignored.
		if(!car.GetAI().isPlayer) 
		{
			return;
		}
		
		// A quantity update only refreshes the count badge; the icon and canUseAction are left as
		// they are.
		if(isQuantityUpdate)
		{
			curControl.countAction = boosterAction.count;
		}
		else
		{
			// The action stays disabled until the final icon is shown, so the booster cannot fire
			// mid-spin. A spin still running for the booster before is stopped.
			StopAllCoroutines();
			curControl.canUseAction = false;
			
			if(boosterAction != null)
			{
				// The tutorial skips the spin: the final icon, the count and use are set at once.
				if(ShareData.loadedTrack.name == "01-tutorial")
				{
					SetActionSprite(GetActionSpriteByName(boosterAction.name));
					curControl.canUseAction = true;
					curControl.countAction = boosterAction.count;
				}
				else
				{
					StartCoroutine(SetActionSpriteCoroutine(boosterAction));
				}
				
				SoundPlayer.instance.play("BoosterSpin", 0f);
			}
			else
			{
				// A null booster clears the icon, and canUseAction stays false.
				SetActionSprite(null);
			}
		}
	}
	
	IEnumerator SetActionSpriteCoroutine(BoosterAction boosterAction)
	{
		float step = 0.2f;
		// Five random icons at 0.2 s each make a one-second spin before the final icon.
		for(int i=0; i<5; i++)
		{
			SetActionSprite(GetActionSprite());
			yield return new WaitForSeconds(step);
		}
		SetActionSprite(GetActionSpriteByName(boosterAction.name));
		// Use is enabled only once the real icon is showing, which lifts the canUseAction = false
		// set in OnBoosterAction.
		curControl.canUseAction = true;
		curControl.countAction = boosterAction.count;
	}
}

public partial class ControlController : MonoBehaviour
{
	bool _moveInterfaceEnabled = true;
	bool _moveControlEnabled = true;
	
	public bool MoveControlEnabled
	{
		get{ return _moveControlEnabled; }
		set{ _moveControlEnabled = value; }
	}
	
	public bool MoveInterfaceEnabled
	{
		get{ return _moveInterfaceEnabled; }
		set{ _moveInterfaceEnabled = value; }
	}
	
	void Update()
	{
		if(_moveControlEnabled)
		{
			// OutputControl still runs while time is stopped, so action presses are still read,
			// but the move vector reaches the car only while timeScale is above 0.
			Vector3 outDir = curControl.OutputControl();
			if(Time.timeScale > 0)
			{
				car.SetMoveVectorSmooth(outDir);
			}
		}
		
		// InputUpdate runs even when movement is disabled, so schemes that track a finger stay
		// current.
		curControl.InputUpdate();
	}
	
	public void ShowControls(bool val)
	{
		curControl.ShowControls(val);
	}
}
