using System.Globalization;

namespace branoren
{
	public static class NumberFormatter
	{
		/// <summary>
		/// Whole number with thousands separators, the same in every culture: 1250 gives "1,250".
		/// </summary>
		public static string format(long value)
		{
			return value.ToString("N0", CultureInfo.InvariantCulture);
		}
	}
}
