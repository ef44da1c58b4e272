// Stand-in for the Delta engine's UI label: keeps its text, font and colours; writing draws nothing, a new text is logged.
using Delta.Rendering.Basics.Fonts;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace Delta.UserInterface.Controls
{
	public class Label : BaseControl
	{
		public static readonly Size DefaultLabelSize = new Size(0.2f, 0.04f);
		public const float DefaultTextFontSize = 20;

		public Label() : this(false)
		{
		}

		public Label(bool constructFromContent) : base(constructFromContent)
		{
			// A label only reacts to touches when asked to.
			HandleInput = false;
			Text = "";
			FontColor = Color.White;
			FontSize = (int)DefaultTextFontSize;
			Size = DefaultLabelSize;
			TextMargin = Margin.Zero;
			TextHorizontalAlignment = HorizontalAlignmentType.Center;
			TextVerticalAlignment = VerticalAlignmentType.Center;
		}

		protected Font font;
		private int fontSize;

		private string text;

		/// <summary>There is no screen: a new text is logged as a screen would show it (a password as stars).</summary>
		public string Text
		{
			get { return text; }
			set
			{
				TextBox box = this as TextBox;
				if (value != text && !string.IsNullOrEmpty(value))
				{
					Log.Info("Text " + GetType().Name + " " + Identifier + ": " + (box != null && box.UsePassword ? new string('*', value.Length) : value));
				}
				text = value;
			}
		}

		public Color FontColor { get; set; }

		public int FontSize
		{
			get { return fontSize; }
			set
			{
				fontSize = value;
				font = new Font(Font.GameFontName, value, FontStyle.Regular);
			}
		}

		public float TextHeight
		{
			get { return font.LineHeight; }
		}

		public Margin TextMargin { get; set; }
		public HorizontalAlignmentType TextHorizontalAlignment { get; set; }
		public VerticalAlignmentType TextVerticalAlignment { get; set; }
		public bool LimitVisibleCharacters { get; set; }
		public int LimitedVisibleCharacterCount { get; set; }
	}
}
