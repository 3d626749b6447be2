using UnityEngine.UI;

namespace litebox
{
	public static class ScrollRectExtensions
	{
		/// <summary>
		/// Scrolls to the last row (vertical position 0 is the bottom).
		/// </summary>
		public static void ScrollToBottom(this ScrollRect scrollRect)
		{
			scrollRect.verticalNormalizedPosition = 0f;
		}
	}
}
