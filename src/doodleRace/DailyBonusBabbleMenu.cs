/*
 * Shows a formatted amount in a bubble. After a delay, the bubble springs open horizontally toward
 * a small target scale.
 */
using branoren;
using UnityEngine;
using UnityEngine.UI;

namespace doodleRace
{
	public class DailyBonusBabbleMenu : MonoBehaviour
	{
		private float _px;
		private float _delay;
		/// <summary>
		/// These are spring constants: each frame the velocity keeps _elasticity of itself and
		/// gains _strength times the gap to _desireScale.
		/// </summary>
		private float _elasticity = 0.8f;
		private float _strength = 0.1f;
		private float _desireScale = 0.025f;

		public DailyBonusBabbleMenu()
		{}

		public void open(float delay, int amount)
		{
			_delay = delay;

			Transform content = transform.Find("Content");
			content.Find("Text").GetComponent<Text>().text = NumberFormatter.format(amount);

			// Width starts at zero while height and depth already sit at the target, so only the x
			// axis animates.
			transform.localScale = new Vector3(0f, _desireScale, _desireScale);
			gameObject.SetActive(true);
		}

		public void Update()
		{
			if (_delay > 0f)
			{
				_delay -= Time.deltaTime;
				return;
			}

			Vector3 deltaScale = transform.localScale;
			var deltaPosition = (_desireScale - deltaScale.x); 
			// The step runs once per frame, not scaled by deltaTime. Example: on the first frame
			// after the delay the gap is 0.025, so _px = 0.0025 and x becomes 0.0025.
			_px = (_px * _elasticity) + (deltaPosition * _strength);
			deltaScale.x += _px;
			transform.localScale = deltaScale;
		}
	}
}
