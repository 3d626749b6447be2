/*
 * Makes a Text fade in and out continuously. Start makes it fully transparent, and each frame the
 * alpha follows a sine wave that advances by speed times frame time.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class BlinkTextAnimator : MonoBehaviour {
	
	Text _text;
	float _x = 0;
	
	[SerializeField]
	float _speed = 1;
	
	Color _textColor = Color.white;
	
	void Awake() {
		_text = GetComponent<Text>();
	}
	
	// Use this for initialization
	void Start () {
		
		_textColor = _text.color;
		_textColor.a = 0;
		_text.color = _textColor;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		_x += _speed * Time.deltaTime;
		// At _x = 0 the sine of 1.5π is −1, so alpha starts at 0. It peaks at 1 when _x reaches 1,
		// giving one full cycle every 2 / speed seconds.
		_textColor.a = 0.5f * Mathf.Sin(Mathf.PI * (1.5f + _x)) + 0.5f;
		_text.color = _textColor;
		
	}
	
}

}
