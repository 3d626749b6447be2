using UnityEngine;
using branoren;

namespace doodleRace
{
	/// <summary>
	/// Share preview on the result table: the picture to share and its caption and text.
	/// </summary>
	public class WinnerShareItemRenderer : MonoBehaviour
	{
		public Texture2D texture;
		public string shareCaption;
		public string shareText;

		/// <summary>
		/// The share text formats the player's finish place ({0}) and the track's name ({1}).
		/// </summary>
		public void setItem(Texture2D texture, ScreenshotData data)
		{
			this.texture = texture;

			shareCaption = LocaleManager.getString("share_caption");
			shareText = string.Format(LocaleManager.getString("share_text"), ShareData.playerRacer.finishPosition, ShareData.loadedTrack.name);
		}
	}
}
