/*
 * Keyboard steering: W and S set the gas component, D and A turn the car's forward direction about
 * the vertical axis, and the result is returned each frame.
 */
using UnityEngine;

public class KeyboardControl : Control 
{
	Vector3 	_dirVector;
	
	float 		_angle, _tempAngle;
	
	public override void Init()
	{
		base.Init();
		
		_dirVector = carTransform.forward;
	}
	
	public override Vector3 OutputControl()
	{
		base.OutputControl();
		
		_dirVector = carTransform.forward;
		// _dirVector was just set to forward, so this angle is 0 and the 60-degree checks below
		// pass.
		_tempAngle = Mathf.Abs(Vector3.Angle(carTransform.forward, _dirVector));
		
		// y carries gas: 1 by default and -1 while S is held.
		_dirVector.y = 1;
		
		_angle = 0;
		if(Input.GetKey("w")) 
		{
			_dirVector.y = 1;
		}
		
		if(Input.GetKey("s")) 
		{
			_dirVector.y = -1;
		}

		if(Input.GetKey("d")) 
		{
			if(_tempAngle < 60)
			{
				_angle = 1.5f;
			}
			
			// Rotates x and z by _angle radians about the vertical axis; 1.5 rad is about 86
			// degrees, so x 0, z 1 becomes about x 0.997, z 0.071. Holding D and A together
			// rotates back by -1.5, to about straight ahead.
			float sin = Mathf.Sin(_angle);
			float cos = Mathf.Cos(_angle);

			float tx = _dirVector.x;
			float tz = _dirVector.z;
			_dirVector.x = (cos * tx) + (sin * tz);
			_dirVector.z = (cos * tz) - (sin * tx);
		}
		
		if(Input.GetKey("a")) 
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
		
		return _dirVector;
	}
	
	public override void DrawGUI()
	{
		
	}
	
	public override void ShowControls (bool val)
	{
		base.ShowControls (val);
		
		Console.trace("Keyboard ShowControls " + val);
	}
}
