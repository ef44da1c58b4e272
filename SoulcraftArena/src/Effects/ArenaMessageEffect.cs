/*
 * Shows a text message centred at the top of the screen that fades in, stays for ActiveTime and
 * then fades out. LoadResources creates the label and sizes it from Width and the background
 * material's aspect, and it must run before Load, the FontSize and MessageText properties or
 * preloading, since all of these read or write that label. Activate, Deactivate and Reset only set
 * flags; UpdateAndRender, called every frame, moves the alpha and draws.
 */
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.LayoutProperties;
using Delta.Rendering.Basics.Materials;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using SoulcraftArena.UI.Controls;
using Delta.Engine;
using Delta.Rendering;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.Effects
{
	public class IngameMessageEffectParameters
	{
		public string MessageText { get; set; }

		public IngameMessageEffectParameters()
		{ }
	}

	public class IngameMessageEffect : IPreloadable<LowLevelPreloadData>
	{

		private const string BackgroundMaterialName = "QuestCompletedBackground";

		private float width;

		public Color FontColor { get; set; }
		public int FontSize { get { return textLabel.FontSize; } set { textLabel.FontSize = value; } }
		public string MessageText { get { return textLabel.Text; } set { textLabel.Text = value; } }
		public float Width { get { return width; } set { width = value; UpdateDrawArea(); } }

		public float ActiveTime;

		private bool isFinished;
		public bool IsFinished { get { return isFinished; } }
		public IngameMessageEffect()
		{
			// A new instance counts as finished until Activate starts it.
			isFinished = true;
		}


		/// <summary>Takes the parameters' text; call after LoadResources.</summary>
		public void Load(IngameMessageEffectParameters parameters)
		{
			MessageText = parameters.MessageText;
		}

		public void Activate()
		{
			isFinished = false;
			isPlaying = true;
			isDeactivating = false;
			currentActiveTime = 0;
		}
		public void Deactivate()
		{
			isFinished = true;
			isPlaying = false;
			isDeactivating = true;
		}
		public void Reset()
		{
			isFinished = true;
			isPlaying = false;
			isDeactivating = false;
		}


		private float currentAlpha;
		private bool isPlaying, isDeactivating;
		public void UpdateAndRender()
		{
			// Alpha moves by Time.RenderDelta per call, so each fade takes about one second. Hold
			// time is counted only once alpha reaches 1. With ActiveTime 3 that is about 1 s in, 3
			// s held and 1 s out.
			if (!isPlaying && !isDeactivating)
				return;

			if (isPlaying)
			{
				if (currentAlpha < 1)
					currentAlpha += Time.RenderDelta;
				else
				{
					currentAlpha = 1;
					currentActiveTime += Time.RenderDelta;
				}

				// An ActiveTime of zero or less keeps the message up until Deactivate is called.
				if (ActiveTime > 0 && currentActiveTime >= ActiveTime)
				{
					isPlaying = false;
					isDeactivating = true;
				}
			}
			else if (isDeactivating)
			{
				if (currentAlpha > 0)
					currentAlpha -= Time.RenderDelta;
				else
				{
					currentAlpha = 0;
					isDeactivating = false;
					// Finished is set only after alpha reaches 0, so IsFinished stays false during
					// the fade-out.
					isFinished = true;
				}
			}
			// Keeps the label's current colour and replaces only its alpha.
			textLabel.FontColor = new Color(textLabel.FontColor, currentAlpha);

			textLabel.Update();
			textLabel.Draw();
		}
		private void UpdateDrawArea()
		{
			// Height follows the background's aspect. Width 0.6 with aspect 2 gives height 0.3 and
			// a left edge 0.3 left of the screen centre.
			float aspect = new Material2DColored(BackgroundMaterialName).PixelSize.Aspect;
			Size newSize = new Size(width, width / aspect);

			Rectangle drawArea = new Rectangle(
				new Point(
					Screen.Area.Left + Screen.Area.Width / 2 - newSize.WidthHalf,
					Screen.Area.Top),
				newSize);

			// The margin is measured from the screen's top-left, so the top margin is 0.
			textLabel.Margin = new Margin(drawArea.Left,
				drawArea.Top - Screen.Area.Top, 0, 0);
			textLabel.Size = drawArea.Size;
			textLabel.TextHorizontalAlignment = HorizontalAlignmentType.Center;
			textLabel.TextVerticalAlignment = VerticalAlignmentType.Center;
		}
		private SoulcraftLabel textLabel;
		private float currentActiveTime;

		public void LoadResources()
		{
			if (textLabel == null)
			{
				textLabel = new SoulcraftLabel(false);
				textLabel.HandleInput = false;
			}
			UpdateDrawArea();
		}

		public void GetPreloadData(LowLevelPreloadData data)
		{
			data.AddFont(FontSize);
		}
	}
}
