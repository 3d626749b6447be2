// Stand-in for the Facebook SDK for Unity: the initialized flag (set by doodleRace.FBLogin.init) and
// ActivateApp, which counts app activations and logs one line.
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static bool IsInitialized { get; internal set; }

        /// <summary>
        /// How many times the app was reported active; a test may reset it.
        /// </summary>
        public static int activationCount = 0;

        private FB()
        {
        }

        public static void ActivateApp()
        {
            activationCount++;
            Debug.Log("FB: ActivateApp (" + activationCount + ")");
        }
    }
}
