using System.Collections;
using UnityEngine;

namespace litebox
{
	/// <summary>
	/// Slows game time while a tutorial hint is shown. The ease runs in unscaled time, since it
	/// changes the time scale itself.
	/// </summary>
	public class SlowMotionController : MonoBehaviour
	{
		[SerializeField] private float _slowMotionScale = 0.25f;
		[SerializeField] private float _easeDuration = 0.5f;

		/// <summary>
		/// Counts activations and deactivations, so an older ease stops once a newer call is made.
		/// </summary>
		private int _generation = 0;

		/// <summary>
		/// Coroutine that eases Time.timeScale from its value down to the slow-motion scale.
		/// </summary>
		public IEnumerator activate()
		{
			int generation = ++_generation;
			float fromScale = Time.timeScale;
			float elapsed = 0f;

			while(elapsed < _easeDuration)
			{
				yield return null;

				if(generation != _generation)
				{
					yield break;
				}

				elapsed += Time.unscaledDeltaTime;
				Time.timeScale = Mathf.Lerp(fromScale, _slowMotionScale, LerpEase.easeInOut(Mathf.Clamp01(elapsed / _easeDuration)));
			}

			if(generation == _generation)
			{
				Time.timeScale = _slowMotionScale;
			}
		}

		public void deactivate()
		{
			_generation++;
			Time.timeScale = 1f;
		}
	}
}
