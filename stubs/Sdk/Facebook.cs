// Stand-in for the Facebook SDK for Unity: the initialized flag (set by doodleRace.FBLogin.init) and
// ActivateApp, which logs one line.
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static bool IsInitialized { get; internal set; }

        private FB()
        {
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: ActivateApp");
        }
    }
}
