/*
 * Base for the driving input schemes: it holds the car, the action button and its count badge, and
 * it handles action presses. Subclasses call base.OutputControl for the action, then build their
 * own steering vector, which in the shown schemes carries gas in y.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Control
{
    public Transform RootTransform;
	public Action onAction;
	public bool autoGas; 
	public bool flipControl;
	/// <summary>
	/// Action button rectangle; its children Bevel, BevelBadge and Icon are looked up by name.
	/// </summary>
	public RectTransform _action;
		
	public Car car;
	public Transform carTransform;
		
	public bool canUseAction;
		
    Vector2 _touchPosition;

    public int countAction
	{
		// A count of 1 shows the plain Bevel, a count above 1 shows BevelBadge with the number,
		// and 0 or less hides both.
		set 
		{
			Transform badge = _action.Find("Bevel");
			Transform countText = _action.Find("BevelBadge");
			badge.gameObject.SetActive(value == 1);
			countText.gameObject.SetActive(value > 1);
			if(value > 1)
			{
				Text text = countText.Find("Text").GetComponent<Text>();
				text.text = String.Empty + value;
			}
		}
	}
		
	public virtual void Init()
	{
		// car must be assigned before Init; subclasses read carTransform in their own Init.
		carTransform = car.transform;
	}
		
	public virtual void InputUpdate()
	{
			
	}
		
	public virtual Vector3 OutputControl()
	{			
		// A touch fires only in its Began phase, so holding the button does not repeat it.
		// onAction fires regardless of canUseAction, while the booster needs both a booster and
		// canUseAction.
		if(Input.touchCount > 0)
		{
			for(int i=0; i<Input.touches.Length; i++)
			{
				_touchPosition = Input.touches[i].position;
				if(RectTransformUtility.RectangleContainsScreenPoint(_action, _touchPosition))
				{
					if(Input.touches[i].phase == TouchPhase.Began)
					{
						if(onAction != null)
						{
							onAction();
						}
						
						if(car.actionBooster != null && canUseAction)
						{
							car.ActivateActionBooster();
						}
					}
				}
			}
		}
		
		// Space does the same as pressing the action button.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(onAction != null)
			{
				onAction();
			}

			if(car.actionBooster != null && canUseAction)
			{
				car.ActivateActionBooster();
			}
		}
		
		// Subclasses discard this zero vector and return their own.
		return Vector3.zero;
	}
		
	public virtual void DrawGUI()
	{
			
	}
		
	public virtual void ShowControls(bool val)
	{
		// Schemes without a RootTransform skip this; subclasses also toggle their own buttons.
		if(RootTransform != null)
		{
			RootTransform.gameObject.SetActive(val);
		}
	}
}
