// Stand-in for the game's Facebook login helper (doodleRace.FBLogin over the Facebook SDK): init marks
// the SDK initialized; a login never succeeds.
using System;
using UnityEngine;

namespace doodleRace
{
	public static class FBLogin
	{
		public static bool isInitialized { get; internal set; }

		public static bool isLoggedIn { get { return false; } }

		public static void init(Action onInitComplete)
		{
			isInitialized = true;
			Facebook.Unity.FB.IsInitialized = true;
			Debug.Log("FBLogin: init");
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>
		/// The callback runs whatever the result; here the login always fails.
		/// </summary>
		public static void PromptForLogin(Action callback)
		{
			Debug.Log("FBLogin: PromptForLogin: login failed (no service)");
			if (callback != null)
			{
				callback();
			}
		}
	}
}
