using UnityEngine;

namespace branoren
{
	/// <summary>
	/// Full-screen fade shared by every scene. Fades run in unscaled time (a quit from the pause menu
	/// fades while time is stopped) and dispatch "complete" when they end: fadeOut always, fadeIn when
	/// asked. A new fade replaces a running one. The sound fades with the screen: the listener's
	/// volume is 1 - alpha.
	/// </summary>
	public class ScreenOverlay : MonoBehaviourDispatcher
	{
		private static ScreenOverlay _instance = null;

		/// <summary>
		/// Makes its own object, kept across scenes, when none exists.
		/// </summary>
		public static ScreenOverlay instance
		{
			get
			{
				if(_instance == null)
				{
					GameObject overlayObject = new GameObject("ScreenOverlay");
					Object.DontDestroyOnLoad(overlayObject);
					_instance = overlayObject.AddComponent<ScreenOverlay>();
				}
				return _instance;
			}
		}

		private float _alpha = 0f;
		private float _fromAlpha;
		private float _toAlpha;
		private float _duration;
		private float _delay;
		private float _elapsed;
		private bool _isFading = false;
		private bool _dispatchComplete;

		/// <summary>
		/// Opacity of the overlay: 0 clear, 1 opaque.
		/// </summary>
		public float alpha
		{
			get { return _alpha; }
			private set
			{
				_alpha = value;
				AudioListener.volume = 1f - value;
			}
		}

		/// <summary>
		/// Fades the screen to opaque over duration seconds after delay seconds.
		/// </summary>
		public void fadeIn(float duration, float delay, bool dispatch)
		{
			startFade(0f, 1f, duration, delay, dispatch);
		}

		/// <summary>
		/// Fades the overlay away over duration seconds after delay seconds.
		/// </summary>
		public void fadeOut(float duration, float delay)
		{
			startFade(1f, 0f, duration, delay, true);
		}

		private void startFade(float fromAlpha, float toAlpha, float duration, float delay, bool dispatch)
		{
			_fromAlpha = fromAlpha;
			_toAlpha = toAlpha;
			_duration = duration;
			_delay = delay;
			_elapsed = 0f;
			_dispatchComplete = dispatch;
			_isFading = true;

			alpha = fromAlpha;
		}

		private void Update()
		{
			if(!_isFading)
			{
				return;
			}

			float deltaTime = Time.unscaledDeltaTime;
			if(_delay > 0f)
			{
				_delay -= deltaTime;
				if(_delay > 0f)
				{
					return;
				}
				// The part of the frame past the delay already counts toward the fade.
				deltaTime = -_delay;
			}

			_elapsed += deltaTime;

			if(_elapsed >= _duration)
			{
				alpha = _toAlpha;
				_isFading = false;

				if(_dispatchComplete)
				{
					dispatchEvent(new CustomEvent("complete", this));
				}
				return;
			}

			alpha = Mathf.Lerp(_fromAlpha, _toAlpha, _elapsed / _duration);
		}
	}
}
