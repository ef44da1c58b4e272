// Stand-in for the Delta engine's fonts: no renderer, writing draws nothing; sizes are kept for text measuring.
using System;
using Delta.ContentSystem;
using Delta.Rendering.Enums;
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Basics.Fonts
{
	public enum TextAlignmentType
	{
		Left,
		Center,
		Right,
		CenterLeft,
	}

	[Flags]
	public enum FontStyle
	{
		Regular = 0,
		Outline = 1,
		BorderShine = 2,
	}

	/// <summary>
	/// A font by content name and pixel size. Heights and widths are in quadratic screen space,
	/// a pixel being 1/1024 of the screen width.
	/// </summary>
	public class Font
	{
		private const float PixelToScreen = 1f / 1024f;
		private const int DefaultFontSize = 16;

		public const string GameFontName = "GameFont";

		public Font(string name, int size, FontStyle style)
		{
			Size = size;
		}

		public int Size { get; private set; }
		public RenderLayer DrawLayer { get; set; }

		public float LineHeight => Size * PixelToScreen;

		/// <summary>Width of a text, each character half the font size wide.</summary>
		public float TextWidth(string text) => (text ?? "").Length * Size * 0.5f * PixelToScreen;

		public void Write(Point position, string text) { }
		public void Write(Point position, string text, Color color) { }
		public void Write(Rectangle area, string text, Color color) { }
		public void Write(Rectangle area, string text, Color color, float rotation, TextAlignmentType alignment) { }
		public void WriteTopLeft(string text) { }

		public static Font Default => GetDefaultFont(RenderLayer.Undefined);

		public static Font GetDefaultFont(RenderLayer layer) => GetFont(GameFontName, DefaultFontSize, layer);

		public static Font GetFont(string name, int size, RenderLayer layer) =>
			ContentRegistry.Get(name + "|" + size + "|" + layer, key => new Font(name, size, FontStyle.Regular) { DrawLayer = layer });

		/// <summary>Sizes are given for a 1024 pixel wide screen; the stand-in's screen is that wide.</summary>
		public static int GetScaledFontSize(int size) => size;

		public static void Clear() => ContentRegistry.Clear<Font>();
	}
}
