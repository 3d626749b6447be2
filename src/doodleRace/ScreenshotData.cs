using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// A captured race screenshot.
	/// </summary>
	public class ScreenshotData
	{
		public Texture2D texture;
	}
}
