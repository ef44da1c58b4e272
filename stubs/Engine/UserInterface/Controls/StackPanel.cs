// Stand-in for the Delta engine's UI stack panel: lays its visible children out one after another; no renderer.
using Delta.UserInterface.Base;
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls
{
	public class StackPanel : Panel
	{
		public StackPanel() : this(false)
		{
		}

		public StackPanel(bool constructFromContent) : base(constructFromContent)
		{
			Orientation = OrientationType.Vertical;
		}

		public OrientationType Orientation { get; set; }

		/// <summary>
		/// The gap between two children.
		/// </summary>
		public float ChildMargin { get; set; }

		/// <summary>
		/// The control in this panel that was last touched.
		/// </summary>
		public BaseControl SelectedControl { get; internal set; }

		/// <summary>
		/// How far the content is moved back along the orientation.
		/// </summary>
		protected virtual float ContentOffset
		{
			get { return 0; }
		}

		/// <summary>
		/// The children's lengths along the orientation with the gaps between them.
		/// </summary>
		public float ContentLength
		{
			get
			{
				float length = 0;
				foreach (BaseElement element in GetChildren<BaseElement>())
				{
					if (element.Visible)
					{
						length += (length > 0 ? ChildMargin : 0) + Extent(element);
					}
				}
				return length;
			}
		}

		protected override Rectangle GetChildArea(BaseElement child)
		{
			Rectangle area = DrawArea;
			float offset = -ContentOffset;
			foreach (BaseElement element in GetChildren<BaseElement>())
			{
				if (element == child)
				{
					break;
				}
				if (element.Visible)
				{
					offset += Extent(element) + ChildMargin;
				}
			}
			return Orientation == OrientationType.Vertical
				? new Rectangle(area.Left, area.Top + offset, area.Width, area.Height)
				: new Rectangle(area.Left + offset, area.Top, area.Width, area.Height);
		}

		private float Extent(BaseElement element)
		{
			return Orientation == OrientationType.Vertical
				? element.Margin.Top + element.Size.Height + element.Margin.Bottom
				: element.Margin.Left + element.Size.Width + element.Margin.Right;
		}
	}
}
