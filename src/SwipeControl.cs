/*
 * Swipe steering: one finger tracked inside swipeZone steers by its horizontal distance from the
 * zone's centre, turning forward by up to 1.3 radians. A visualizer slides to follow the finger
 * and drifts back to the centre when no finger is down. Gas stays at 1.
 */
using UnityEngine;

public class SwipeControl : Control 
{
	public RectTransform	swipeZone;
	public RectTransform	visualizer;
	
	Vector3 				_dirVector;
	
	float 					_angle, _tempAngle;
	
	Vector3					_touchPosition;
	
	bool                    _isActive;
	/// <summary>
	/// fingerId of the tracked swipe finger, or -1 when none; claimed and released in InputUpdate
	/// the same way as the wheel in RuderControl.
	/// </summary>
	int						_touchNum = -1;

    Vector2					_visualiserPos;

    float					_delta;
	
	public override void Init()
	{
		base.Init();
		
		_dirVector = carTransform.forward;
		// Scale between a 2048-wide reference and the screen width; on a 1024-pixel screen it is
		// 2.
		_delta = 2048.0f / Screen.width;
	}
	
	public override void InputUpdate()
	{
		#region input update
		if(_touchNum != -1)
		{
			for (int i = 0; i < Input.touches.Length; i++) 
			{
				if (Input.touches[i].phase == TouchPhase.Ended && Input.touches[i].fingerId == _touchNum) 
				{
					_touchNum = -1;
				}
			}
		}
		
		if(Input.touchCount > 0)
		{
			for(int i=0; i<Input.touches.Length; i++)
			{
				if(_touchNum == -1)
				{
					_touchPosition = Input.touches[i].position;
					if(RectTransformUtility.RectangleContainsScreenPoint(swipeZone, _touchPosition))
					{
						_touchNum = Input.touches[i].fingerId;
					}
				}
			}
		}
		else
		{
			_touchNum = -1;
		}
		#endregion
	}
	
	public override Vector3 OutputControl()
	{
		base.OutputControl();
		
		_dirVector = carTransform.forward;
		// forward compared with itself gives 0, so the 60-degree check below always passes.
		_tempAngle = Mathf.Abs(Vector3.Angle(carTransform.forward, _dirVector));
		
		_dirVector.y = 1;
		
		_angle = 0;
		
		if(_touchNum == -1)
		{
			_dirVector.x = carTransform.forward.x;
			_dirVector.z = carTransform.forward.z;
		}
		
		if(Input.touchCount > 0)
		{
			for(int i=0; i<Input.touches.Length; i++)
			{
				_touchPosition = Input.touches[i].position;
                if(Input.touches[i].fingerId == _touchNum)
                {
					_touchPosition = Input.touches[i].position;
					float x = _touchPosition.x - swipeZone.position.x;
					// Example: a zone width of 800 with _delta 2 gives a half-width of 200 pixels;
					// a finger 100 pixels right of centre gives dir 0.5, an angle of 0.65 rad and
					// a visualizer target of 200. Beyond the half-width, dir clamps to -1 or 1.
					float dir = Mathf.Clamp(x/(swipeZone.sizeDelta.x/_delta/2), -1, 1);
		
					_visualiserPos = new Vector2(swipeZone.sizeDelta.x/2 * dir, visualizer.localPosition.y);
					
					if(_tempAngle < 60)
					{
						_angle = dir * 1.3f;
					}
					
					float sin = Mathf.Sin(_angle);
                    float cos = Mathf.Cos(_angle);

                    float tx = _dirVector.x;
                    float tz = _dirVector.z;

					_dirVector.x = (cos * tx) + (sin * tz);
					_dirVector.z = (cos * tz) - (sin * tx);
                }

				
			}
		
			// Eases towards the target at rate 8 while touching; if none of the touches is the
			// tracked finger, the previous target is kept.
			visualizer.localPosition = Vector2.Lerp(visualizer.localPosition, _visualiserPos, Time.deltaTime * 8);
			
			
		}
		else
		{
			// With no touches the visualizer returns to the centre more slowly, at rate 3.
			_visualiserPos = new Vector2(0, visualizer.localPosition.y);
			visualizer.localPosition = Vector2.Lerp(visualizer.localPosition, _visualiserPos, Time.deltaTime * 3);
		}
		
		return _dirVector;
	}
	
	public override void DrawGUI()
	{
		
	}
	
	public override void ShowControls (bool val)
	{
		base.ShowControls (val);
		
		visualizer.gameObject.SetActive(val);
		swipeZone.gameObject.SetActive(val);
	}
}
