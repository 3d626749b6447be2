// Stand-in for the game's social wrapper (doodleRace.SocialDecorator over a games sign-in service):
// sign-in never succeeds; reported achievements are recorded.
using System.Collections.Generic;
using UnityEngine;

namespace doodleRace
{
	public class SocialDecorator
	{
		private static SocialDecorator _instance = null;
		private SocialDecorator() { }
		public static SocialDecorator instance { get { if (_instance == null) _instance = new SocialDecorator(); return _instance; } }

		/// <summary>
		/// Achievement ids reported, oldest first; a test may clear it.
		/// </summary>
		public readonly List<string> reportedAchievements = new List<string>();

		public bool isAuthenticated { get { return false; } }

		/// <summary>
		/// Set by the game on app pause and resume; readable by tests.
		/// </summary>
		public bool pause { internal get; set; }

		public void authenticate()
		{
			Debug.Log("SocialDecorator: authenticate: sign-in failed (no service)");
		}

		public void reportProgress(string achievementId)
		{
			reportedAchievements.Add(achievementId);
			Debug.Log("SocialDecorator: reportProgress " + achievementId);
		}
	}
}
