/*
 * Pulses the alpha of a child image named Active. After waiting delay unscaled seconds, _x climbs
 * from 0 to 10 at 3.5 per second and drives a sine alpha between 0 and 0.7. While looping,
 * accent(true) restarts the pulse with no wait. Unscaled time keeps it running even when the time
 * scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class ElementAccentuator : MonoBehaviour {
	
	[SerializeField]
	public float delay;
	[SerializeField]
	public float count;
	
	float _x;
	float _delay;
	
	Transform          _activeStateTransform;
	Image              _activeStateImage;

    bool _isLooped = true;
	
	public void accent(bool isRepeat = false) {
		
		_x = 0;
		_delay = 0;
		
		// Setting _delay to delay skips the wait, so looped pulses follow each other at once; only
		// accent() or play() waits the full delay.
		if(isRepeat) _delay = delay;
		
	}
	
	public void play() {
		
		_isLooped = true;
		accent();
		
	}
	
	public void stop() {
		
		// Lets the current pulse finish, whereas forceStop hides the image immediately.
		_isLooped = false;
		
	}
	
	public void forceStop() {
		
		_isLooped = false;
		_activeStateImage.color = new Color(1, 1, 1, 0);
		
	}

    void OnEnable() {

        // Hides the image each time the object is enabled.
        _activeStateImage.color = new Color(1, 1, 1, 0);

    }
	
	void Awake() {
		
		_activeStateTransform = transform.Find("Active");		
		_activeStateImage     = _activeStateTransform.GetComponent<Image>();
		
	}
	
	// Use this for initialization
	void Start () {
		
		// A delay of -1 means wait practically forever, so no pulse starts.
		if(delay == -1) delay = float.MaxValue; 
		accent();		
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(_delay < delay) {
			
			_delay += Time.unscaledDeltaTime;
			return;
			
		}
		
		if(_activeStateImage == null) return;
		
		// At 3.5 per second, _x reaches 10 in about 2.9 s, which covers five sine cycles (one per
		// 2 units), so one accent is five blinks ending at alpha 0.
		if(_x < 10) {
			
			_x = Mathf.Clamp(_x + 3.5f * Time.unscaledDeltaTime, 0, 10);
			
			float alpha  = 0.35f * Mathf.Sin(Mathf.PI * (1.5f + _x)) + 0.35f;			
			Color color  = new Color(1, 1, 1, alpha);
			
			_activeStateImage.color = color;
			
		}else {
			
            if(_isLooped) accent(true);
			
		}		
	
	}
    
}

}
