using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Takes the race screenshot used for sharing. The renderer is not rebuilt, so the picture is a
	/// blank texture of the screen's size.
	/// </summary>
	public class PaparazzoController : MonoBehaviour
	{
		public ScreenshotData getScreenShotData()
		{
			ScreenshotData data = new ScreenshotData();
			data.texture = new Texture2D(Screen.width, Screen.height);
			return data;
		}
	}
}
