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

		private Transform _solid = null;
		private Transform _open = null;

		private bool _isAnimating = false;
		private float _elapsed = 0f;
		private Vector3 _solidScale = Vector3.one;

		private Transform solid
		{
			get
			{
				if(_solid == null)
				{
					_solid = transform.Find("Solid");
				}
				return _solid;
			}
		}

		private Transform open
		{
			get
			{
				if(_open == null)
				{
					_open = transform.Find("Open");
				}
				return _open;
			}
		}

		public void stateSolid()
		{
			if(_isAnimating)
			{
				_isAnimating = false;
				solid.localScale = _solidScale;
			}

			solid.gameObject.SetActive(true);
			open.gameObject.SetActive(false);
		}

		public void animate()
		{
			if(!_isAnimating)
			{
				_solidScale = solid.localScale;
			}

			_isAnimating = true;
			_elapsed = 0f;
		}

		private void complete()
		{
			_isAnimating = false;

			solid.localScale = _solidScale;
			solid.gameObject.SetActive(false);
			open.gameObject.SetActive(true);

			if(onCompleteEvent != null)
			{
				onCompleteEvent();
			}
		}

		private void Update()
		{
			if(!_isAnimating)
			{
				return;
			}

			_elapsed += Time.deltaTime;

			if(_elapsed >= duration)
			{
				complete();
				return;
			}

			float progress = LerpEase.easeInOut(Mathf.Clamp01(_elapsed / duration));
			solid.localScale = _solidScale * (1f + swell * progress);
		}
	}
}
