// Stand-in for the game's server client (doodleRace.RequestService): records each score it would post
// and logs one line; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace doodleRace
{
	public class RequestService
	{
		public class PostedScore
		{
			public string userIdentifier;
			public int followers;
			public int coins;
			public int diamonds;
			public int merit;
		}

		private static RequestService _instance = null;
		private RequestService() { }
		public static RequestService instance { get { if (_instance == null) _instance = new RequestService(); return _instance; } }

		/// <summary>
		/// Scores it would have posted, oldest first; a test may clear it.
		/// </summary>
		public readonly List<PostedScore> postedScores = new List<PostedScore>();

		public void sendPostScore(string userIdentifier, int followers, int coins, int diamonds, int merit)
		{
			postedScores.Add(new PostedScore { userIdentifier = userIdentifier, followers = followers, coins = coins, diamonds = diamonds, merit = merit });
			Debug.Log("RequestService: sendPostScore user=" + userIdentifier + " followers=" + followers + " coins=" + coins + " diamonds=" + diamonds + " merit=" + merit);
		}
	}
}
