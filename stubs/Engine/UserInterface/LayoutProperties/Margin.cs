// Stand-in for the Delta engine's UI margin: left, top, right and bottom distances in screen units.
using System.Globalization;

namespace Delta.UserInterface.LayoutProperties
{
	public class Margin
	{
		public static readonly Margin Zero = new Margin(0);

		public Margin(float all) : this(all, all, all, all)
		{
		}

		public Margin(float xMargin, float yMargin) : this(xMargin, yMargin, xMargin, yMargin)
		{
		}

		public Margin(float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public float Left { get; private set; }
		public float Top { get; private set; }
		public float Right { get; private set; }
		public float Bottom { get; private set; }

		public static Margin operator *(Margin margin, float factor)
		{
			return new Margin(margin.Left * factor, margin.Top * factor, margin.Right * factor, margin.Bottom * factor);
		}

		/// <summary>
		/// Reads "left, top, right, bottom" as written by ToString; empty text gives a zero margin.
		/// </summary>
		public static Margin Parse(string text, NumberFormatInfo format)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return new Margin(0);
			}
			string[] parts = text.Trim('(', ')', ' ').Split(',');
			float[] values = new float[4];
			for (int i = 0; i < 4; i++)
			{
				values[i] = float.Parse(parts[parts.Length == 4 ? i : 0].Trim(), format);
			}
			return new Margin(values[0], values[1], values[2], values[3]);
		}

		public string ToString(NumberFormatInfo format)
		{
			return Left.ToString(format) + ", " + Top.ToString(format) + ", " + Right.ToString(format) + ", " + Bottom.ToString(format);
		}

		public override string ToString()
		{
			return ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
