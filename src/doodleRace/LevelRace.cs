using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Race flow on the race scene's root, beside RaceManager: the start countdown's end calls
	/// startRace through StartRace.
	/// </summary>
	public class LevelRace : MonoBehaviour
	{
		/// <summary>
		/// Puts every racer's AI under control (computer cars start driving, the player's car takes
		/// input), starts each racer's lap clock and reports the race start.
		/// </summary>
		public void StartRace()
		{
			RaceManager raceManager = GetComponent<RaceManager>();
			foreach(Racer racer in raceManager.racers)
			{
				racer.ai.isControlled = true;
				racer.lapStartTime = Time.time;
			}

			AnalyticsDecorator.instance.startRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name);
		}
	}
}
