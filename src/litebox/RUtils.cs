namespace litebox
{
	public static class RUtils
	{
		/// <summary>
		/// Seconds as "m:ss.ff" (minutes, seconds, hundredths), e.g. 75.5 gives "1:15.50". A
		/// negative time shows as zero.
		/// </summary>
		public static string FloatToTime(float seconds)
		{
			long hundredths = (long)System.Math.Round(System.Math.Max(0.0, seconds) * 100.0);

			long minutes = hundredths / 6000;
			long wholeSeconds = (hundredths / 100) % 60;
			long fraction = hundredths % 100;

			return minutes + ":" + wholeSeconds.ToString("00") + "." + fraction.ToString("00");
		}
	}
}
