/*
 * Two-button steering: each touch on the right or left button rotates the car's forward by 1.5
 * radians one way or the other, and gas stays at 1. It tracks no finger, so InputUpdate does
 * nothing.
 */
using UnityEngine;

public class TouchControl : Control 
{
	public RectTransform 	_left;
	public RectTransform 	_right;
	
	Vector3 				_dirVector;
	
	float 					_angle, _tempAngle;
	
	Vector3 				_touchPosition;
	
	public override void Init()
	{
		base.Init();
		_dirVector = carTransform.forward;
	}
	
	public override void InputUpdate()
	{
			
	}
	
	
	public override Vector3 OutputControl()
	{
		base.OutputControl();
		
		_dirVector = carTransform.forward;
		// forward compared with itself gives 0, so the 60-degree checks below always pass.
		_tempAngle = Mathf.Abs(Vector3.Angle(carTransform.forward, _dirVector));
		
		_dirVector.y = 1;
		
		_angle = 0;
		
		// Only one or two touches are read; three or more leave the car driving straight.
		if(Input.touchCount > 0 && Input.touchCount < 3)
		{
			for(int i=0; i<Input.touches.Length; i++)
			{
				_touchPosition = Input.touches[i].position;
				// Each touch rotates the vector again, so fingers on both buttons cancel out,
				// while two fingers on the same button turn it by 3 rad.
				if(RectTransformUtility.RectangleContainsScreenPoint(_right, _touchPosition))
				{
					if(_tempAngle < 60)
					{
						_angle = 1.5f;
					}
					
					float sin = Mathf.Sin(_angle);
					float cos = Mathf.Cos(_angle);

					float tx = _dirVector.x;
					float tz = _dirVector.z;
					_dirVector.x = (cos * tx) + (sin * tz);
					_dirVector.z = (cos * tz) - (sin * tx);
				}

				if(RectTransformUtility.RectangleContainsScreenPoint(_left, _touchPosition))
				{
					if(_tempAngle < 60)
					{
						_angle = -1.5f;
					}
					
					float sin = Mathf.Sin(_angle);
					float cos = Mathf.Cos(_angle);

					float tx = _dirVector.x;
					float tz = _dirVector.z;
					_dirVector.x = (cos * tx) + (sin * tz);
					_dirVector.z = (cos * tz) - (sin * tx);
				}
				
				
			}
		}
		
		return _dirVector;
	}
	
	public override void DrawGUI()
	{
		
	}
	
	public override void ShowControls (bool val)
	{
		base.ShowControls (val);
		
		_left.gameObject.SetActive(val);
		_right.gameObject.SetActive(val);
	}
}
