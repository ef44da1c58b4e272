// Stand-in for the Delta engine's UI text box: a label whose text the game edits; no renderer.
namespace Delta.UserInterface.Controls
{
	public class TextBox : Label
	{
		public static bool GlobalShowCursor { get; set; }

		public TextBox()
		{
			HandleInput = true;
			AllowWhitespace = true;
			LimitedCharacterCount = -1;
		}

		public bool UsePassword { get; set; }
		/// <summary>
		/// The most characters the text may take; -1 for no limit.
		/// </summary>
		public int LimitedCharacterCount { get; set; }
		public bool AllowWhitespace { get; set; }
	}
}
