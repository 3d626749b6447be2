/*
 * Base for menu panels. Open and close toggle the object's active state and set or clear the top
 * bar's current panel. A frame-time counter lets invalidateEvent accept one event, then reject
 * further events until more than 0.65 s has passed.
 */
using UnityEngine;
using doodleRace;
namespace doodleRace {
public class Panel : MonoBehaviour {
	
	/// <summary>
	/// Starts at MaxValue so the first invalidateEvent call succeeds.
	/// </summary>
	float _eventInvalidateInterval = float.MaxValue;
	
	public void invalidateInputAction() {
		// Called from Update to add each frame's time, so a new event is accepted once the sum
		// exceeds 0.65 s.
		_eventInvalidateInterval += Time.deltaTime;
	}
	
	public bool invalidateEvent() {
		
		if(_eventInvalidateInterval > 0.65f) {
			
			_eventInvalidateInterval = 0;
			return true;
			
		}
		
		return false;
		
	}
	
	public bool isOpened {
		
		get { return gameObject.activeSelf; }
		
	}
	
	public virtual void close() { 
		
		((Showroom)Level.instance).showroomMenu.topBar.currentPanel = null;
		gameObject.SetActive(false);
		
	}
	
	public virtual void open() { 
		
		((Showroom)Level.instance).showroomMenu.topBar.currentPanel = this;
		gameObject.SetActive(true);
		
	}
	
	public virtual void applyLocale() { }
	
	public virtual void Update() { 
	
		invalidateInputAction();
	
	}
	
}

}
