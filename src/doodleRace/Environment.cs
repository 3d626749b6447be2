using UnityEngine;
using UnityEngine.Audio;

namespace doodleRace
{
	/// <summary>
	/// Scene audio: the normal mix, and the silence snapshot faded to before a rewarded ad.
	/// </summary>
	public class Environment : MonoBehaviour
	{
		public AudioMixerSnapshot normal;
		public AudioMixerSnapshot silence;

		/// <summary>
		/// Returns to the normal mix (an ad fades to silence).
		/// </summary>
		public void applySettings()
		{
			if(normal != null)
			{
				normal.TransitionTo(0.5f);
			}
		}
	}
}
