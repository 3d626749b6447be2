/*
 * Extends the result button bounce with a pulsing fade-in and fade-out of the track-unlocked text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace doodleRace
{
	public class FinishMessageAnimator : ResultButtonAnimator
	{
		[SerializeField] private Text _trackUnlockedText;
		private float _x;
		private Color _textColor = new Color(1f, 1f, 1f, 0f);
		
		public FinishMessageAnimator()
		{}
		
		protected override void Start()
		{
			base.Start();
			_textColor = _trackUnlockedText.color;
			_textColor.a = 0f;
			_trackUnlockedText.color = _textColor;
		}
		
		protected override void Update()
		{
			base.Update();
			
			_x += 1.75f * Time.deltaTime;
			// Alpha is 0.5·sin(π(1.5+x))+0.5. At x=0 it is 0, and it reaches 1 at x=1, about 0.57
			// s later at 1.75 per second. A full pulse takes about 1.14 s.
			_textColor.a = 0.5f*Mathf.Sin(Mathf.PI*(1.5f + _x)) + 0.5f;
			_trackUnlockedText.color = _textColor;
		}
	}
}
