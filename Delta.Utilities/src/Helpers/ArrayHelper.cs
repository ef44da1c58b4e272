using System;
using System.Globalization;

namespace Delta.Utilities.Helpers
{
	/// <summary>Converts number arrays to and from one text (comma separated, invariant culture).</summary>
	public static class ArrayHelper
	{
		#region Methods
		public static string ConvertArrayToString(float[] values)
		{
			return string.Join(",", Array.ConvertAll(values, value => value.ToString("R", CultureInfo.InvariantCulture)));
		}

		public static string ConvertArrayToString(long[] values)
		{
			return string.Join(",", Array.ConvertAll(values, value => value.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>An empty or missing text gives an empty list.</summary>
		public static float[] ConvertStringToFloatArray(string text)
		{
			return Array.ConvertAll(StringHelper.Split(text, ","), part => float.Parse(part, CultureInfo.InvariantCulture));
		}

		/// <summary>An empty or missing text gives an empty list.</summary>
		public static long[] ConvertStringToLongArray(string text)
		{
			return Array.ConvertAll(StringHelper.Split(text, ","), part => long.Parse(part, CultureInfo.InvariantCulture));
		}
		#endregion
	}
}
