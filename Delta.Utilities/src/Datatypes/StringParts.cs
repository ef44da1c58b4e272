using System.Globalization;

namespace Delta.Utilities.Datatypes
{
	/// <summary>The text format shared by the data types: "(a, b, ...)" with invariant numbers.</summary>
	internal static class StringParts
	{
		internal static string Join(params float[] values)
		{
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
			}
			return "(" + string.Join(", ", parts) + ")";
		}

		/// <summary>The numbers of a text written by Join (brackets optional); null for an empty text.</summary>
		internal static float[] Split(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return null;
			}
			string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				values[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return values;
		}
	}
}
