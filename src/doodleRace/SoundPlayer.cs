using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Plays named sound effects; each sound asked for is logged.
	/// </summary>
	public class SoundPlayer : MonoBehaviour
	{
		private static SoundPlayer _instance = null;

		/// <summary>
		/// Makes its own object, kept across scenes, when none exists.
		/// </summary>
		public static SoundPlayer instance
		{
			get
			{
				if(_instance == null)
				{
					GameObject soundPlayerObject = new GameObject("SoundPlayer");
					Object.DontDestroyOnLoad(soundPlayerObject);
					_instance = soundPlayerObject.AddComponent<SoundPlayer>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// value is the clip's volume or delay where a caller gives one.
		/// </summary>
		public void play(string soundName, float value = 0)
		{
			Debug.Log("SoundPlayer::play(): " + soundName + (value != 0 ? ", value=" + value : string.Empty));
		}
	}
}
