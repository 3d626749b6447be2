/*
 * Pops a result button open vertically with a damped spring, while fading its Active highlight
 * from white to transparent. FinishMessageAnimator overrides Start and Update and calls these
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace doodleRace
{
	public class ResultButtonAnimator : MonoBehaviour
	{
		private Image _activeImage;
		
		private float _py;
		private float _elasticity = 0.65f;
		private float _strength = 0.1f;
		private float _desireScale = 1f;
		
		public ResultButtonAnimator()
		{}
		
		private void Awake()
		{
			_activeImage = transform.Find("Active").GetComponent<Image>();
		}
		
		protected virtual void Start()
		{
			// The button starts with zero height, and the highlight starts fully opaque.
			transform.localScale = new Vector3(1f, 0f, 1f);
			_activeImage.color = Color.white;
		}
		
		protected virtual void Update()
		{
			//// Animate transform.
			Vector3 deltaScale = transform.localScale;
			var deltaPosition = (_desireScale - deltaScale.y); 
			// The velocity keeps 65% of itself and adds 10% of the gap. From 0, the first frame
			// gives y = 0.1 and the second gives _py = 0.155 and y = 0.255.
			_py = (_py * _elasticity) + (deltaPosition * _strength);
			deltaScale.y += _py;
			transform.localScale = deltaScale;
			
			//// Animate color.
			Color deltaColor = _activeImage.color;
			// Alpha drops by 2 per second, so the highlight is gone after 0.5 s.
			deltaColor.a = Mathf.Clamp01(deltaColor.a - 2f*Time.deltaTime);
			_activeImage.color = deltaColor;
		}
	}
}
