// Stand-in for the game's Facebook user data (doodleRace.FBDataManager): no user ever logs in, so there
// is no user id.
namespace doodleRace
{
	public class FBDataManager
	{
		private static FBDataManager _instance = null;
		private FBDataManager() { }
		public static FBDataManager instance { get { if (_instance == null) _instance = new FBDataManager(); return _instance; } }

		public string userIdentifier { get { return null; } }
	}
}
