using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Takes the race screenshot used for sharing: the screen as the engine captures it.
	/// </summary>
	public class PaparazzoController : MonoBehaviour
	{
		public ScreenshotData getScreenShotData()
		{
			ScreenshotData data = new ScreenshotData();
			data.texture = ScreenCapture.CaptureScreenshotAsTexture();
			return data;
		}
	}
}
