namespace litebox
{
	/// <summary>
	/// Easing curves of t in 0..1.
	/// </summary>
	public static class LerpEase
	{
		/// <summary>
		/// Smoothstep: slow at both ends, 0.5 at 0.5.
		/// </summary>
		public static float easeInOut(float t)
		{
			return t * t * (3f - 2f * t);
		}
	}
}
