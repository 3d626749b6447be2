using System;
using UnityEngine;
using litebox;

namespace doodleRace
{
	/// <summary>
	/// Daily gift box with the children "Solid" (the closed box) and "Open" (the opened one).
	/// animate swells the closed box over duration seconds of game time, then shows the open box and
	/// raises onCompleteEvent once.
	/// </summary>
	public class GiftBoxController : MonoBehaviour
	{
		public event Action onCompleteEvent;

		public float duration = 1.5f;

		/// <summary>
		/// How much the closed box grows before it bursts open (0.25 = a quarter of its size).
		/// </summary>
		public float swell = 0.25f;

		private Transform _solid;
		private Transform _open;
		private bool _isAnimating = false;
		private float _elapsed = 0f;

		private void Awake()
		{
			_solid = transform.Find("Solid");
			_open = transform.Find("Open");
		}

		public void stateSolid()
		{
			_solid.gameObject.SetActive(true);
			_open.gameObject.SetActive(false);
		}

		public void animate()
		{
			_isAnimating = true;
			_elapsed = 0f;
		}

		private void Update()
		{
			if(!_isAnimating)
			{
				return;
			}

			_elapsed += Time.deltaTime;
			float progress = LerpEase.easeInOut(Mathf.Clamp01(_elapsed / duration));
			_solid.localScale = Vector3.one * (1f + swell * progress);

			// The box bursts open at the end of the swell.
			if(_elapsed >= duration)
			{
				_isAnimating = false;
				_solid.gameObject.SetActive(false);
				_open.gameObject.SetActive(true);
				if(onCompleteEvent != null)
				{
					onCompleteEvent();
				}
			}
		}
	}
}
