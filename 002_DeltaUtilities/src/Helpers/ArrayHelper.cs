using System.Collections.Generic;
using System.Globalization;

namespace Delta.Utilities.Helpers
{
	/// <summary>Converts number arrays to and from one text (comma separated, invariant culture).</summary>
	public static class ArrayHelper
	{
		#region Methods
		public static string ConvertArrayToString(float[] values)
		{
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
			}
			return string.Join(",", parts);
		}

		public static string ConvertArrayToString(long[] values)
		{
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
			}
			return string.Join(",", parts);
		}

		/// <summary>An empty or missing text gives an empty list.</summary>
		public static float[] ConvertStringToFloatArray(string text)
		{
			List<float> result = new List<float>();
			foreach (string part in StringHelper.Split(text, ","))
			{
				result.Add(float.Parse(part, CultureInfo.InvariantCulture));
			}
			return result.ToArray();
		}

		/// <summary>An empty or missing text gives an empty list.</summary>
		public static long[] ConvertStringToLongArray(string text)
		{
			List<long> result = new List<long>();
			foreach (string part in StringHelper.Split(text, ","))
			{
				result.Add(long.Parse(part, CultureInfo.InvariantCulture));
			}
			return result.ToArray();
		}
		#endregion
	}
}
