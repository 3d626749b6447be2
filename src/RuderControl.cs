/*
 * Steering-wheel scheme: one finger is tracked on the wheel, and the direction from the wheel's
 * centre to that finger, turned by the camera's yaw, becomes the car's move direction. The
 * on-screen wheel is rotated to match. Gas is constant with autoGas, otherwise it comes from W or
 * the gas button, and it travels in the returned vector's y.
 */
using UnityEngine;
// ReSharper disable once RedundantUsingDirective

public class RuderControl : Control 
{
	public RectTransform 	_rudder;
	public RectTransform 	_gas;
	public RectTransform 	_nitro;
	
	float 					_rotatePower;
	float 					_gasPower;
	Vector3 				_lastRudderTouchPosition;
	/// <summary>
	/// fingerId of the finger holding the wheel, or -1 when none does.
	/// </summary>
	int 					_rudderTouchNum=-1;
	
	Matrix4x4 				_matrixBackup;
	
	float 					_angle, _angle360;
	
	Vector3					_offset;
	Vector3 				_mousePosition;
	Vector2					_touchPosition;
	Vector3					_cPos;
	Vector3					_relativePosition;
	Vector3 				_dirMoveVector;
	
	Rect 					nitroRect;
	Color32 				_defGUIColor;
	Color					_fullNitroColor, _regenerationNitroColor;
	
	bool					inRud;
	
	public override void Init()
	{
		base.Init();
		
		_offset = carTransform.forward;
		// Removes the camera yaw so the wheel's starting angle lines up with the car's heading as
		// seen on screen.
		_offset = Quaternion.Euler(0, -CameraControl.instance.angles.y, 0) * _offset;
		_angle360 = VectorsUtils.Angle360(_offset, Vector3.forward, Vector3.up);
		_rudder.rotation = Quaternion.Euler( new Vector3(0,0,-_angle360));
	}
	
	public override void InputUpdate()
	{
		#region ruder input update
		if(_rudderTouchNum != -1)
		{
			for (int i = 0; i < Input.touches.Length; i++) 
			{
			// Releasing the tracked finger frees the wheel; having no touches at all frees it too.
			if (Input.touches[i].phase == TouchPhase.Ended && Input.touches[i].fingerId == _rudderTouchNum) 
				{
					_rudderTouchNum = -1;
				}
			}
		}
		
		if(Input.touchCount > 0)
		{
			for(int i=0; i<Input.touches.Length; i++)
			{
				if(_rudderTouchNum == -1)
				{
					_touchPosition = Input.touches[i].position;
					// While the wheel is free, any touch inside it claims it, and the first such
					// touch in the array wins.
					if(RectTransformUtility.RectangleContainsScreenPoint(_rudder, _touchPosition))
					{
						_rudderTouchNum = Input.touches[i].fingerId;
					}
				}
			}
		}
		else
		{
			_rudderTouchNum = -1;
		}
		#endregion
	}
	
	public override Vector3 OutputControl()
	{
		base.OutputControl();
		
		if(!autoGas)
		{
			_gasPower = 0;
			if(Input.GetKey("w")) 
			{
				_gasPower = 1;
			}
		}
		else
		{
			_gasPower = 1;
		}
		
		if(_rudderTouchNum == -1)
		{
			// Without a wheel finger the car is asked to drive straight along its current forward.
			_dirMoveVector.x = carTransform.forward.x;
			_dirMoveVector.z = carTransform.forward.z;
		}
		inRud = false;
		if(Input.touchCount > 0)
		{
			for(int i=0; i<Input.touches.Length; i++)
			{
				_touchPosition = Input.touches[i].position;
				if(Input.touches[i].fingerId == _rudderTouchNum)
				{
					inRud = true;
					_lastRudderTouchPosition = new Vector3(Input.touches[i].position.x,0,Input.touches[i].position.y);
					// Screen x and y are mapped to world x and z; the offset points from the touch
					// to the wheel centre.
					_offset = new Vector3(_rudder.position.x,0,_rudder.position.y) - _lastRudderTouchPosition;
					_angle360 = VectorsUtils.Angle360(_offset, -Vector3.forward, Vector3.up);
						_offset = Quaternion.Euler(0, CameraControl.instance.angles.y, 0) * _offset;
						// The point lies ten offsets behind the car, so the normalized direction
						// to it points from the wheel centre towards the finger, rotated into
						// camera space.
						_cPos = carTransform.position - _offset * 10;
					
					_relativePosition = carTransform.InverseTransformPoint(_cPos);
					_dirMoveVector = (_cPos - carTransform.position).normalized;
				}
				else if(!autoGas && RectTransformUtility.RectangleContainsScreenPoint(_gas, _touchPosition))
				{
					// The gas button is checked only when autoGas is off, and never for the wheel
					// finger.
					_gasPower = 1;
				}
			}
		}
		
		// _angle360 changes only while the wheel is held, so on release the wheel stays at its
		// last angle.
		_rudder.rotation = Quaternion.Euler( new Vector3(0,0,-_angle360));
		return new Vector3(_dirMoveVector.x, _gasPower, _dirMoveVector.z);
	}
	
	public override void DrawGUI()
	{
		_rudder.rotation = Quaternion.Euler( new Vector3(0,0,-_angle360));
	}
	
	/// <summary>
	/// The nitro button is always hidden.
	/// </summary>
	public override void ShowControls (bool val)
	{
		base.ShowControls (val);
		
		_rudder.gameObject.SetActive(val);
		_gas.gameObject.SetActive(val);
		
		_nitro.gameObject.SetActive(false);
	}
}
