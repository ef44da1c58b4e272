// Stand-in for the Delta engine's UI slider: dragging or setting Value raises Changed; no renderer.
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;

namespace Delta.UserInterface.Controls
{
	public delegate void SliderChangedEvent(BaseControl sender, float newValue, float oldValue);

	public class Slider : BaseControl
	{
		public Slider() : this(false)
		{
		}

		public Slider(bool constructFromContent) : base(constructFromContent)
		{
			HorizontalMaterial = new Material("");
			VerticalMaterial = new Material("");
			SliderMaterial = new Material("");
		}

		public event SliderChangedEvent Changed;

		private float value;

		public OrientationType Orientation { get; set; }
		public Material HorizontalMaterial { get; set; }
		public Material VerticalMaterial { get; set; }
		public Material SliderMaterial { get; set; }
		public Size SliderSize { get; set; }

		/// <summary>
		/// From 0 to 1; setting a new value raises Changed, SetValue doesn't.
		/// </summary>
		public float Value
		{
			get { return value; }
			set
			{
				float oldValue = this.value;
				SetValue(value);
				if (this.value != oldValue && Changed != null)
				{
					Changed(this, this.value, oldValue);
				}
			}
		}

		public void SetValue(float newValue)
		{
			value = newValue < 0 ? 0 : newValue > 1 ? 1 : newValue;
		}

		protected internal override void OnPressed(Point screenPosition)
		{
			base.OnPressed(screenPosition);
			OnDragged(screenPosition);
		}

		/// <summary>
		/// The value follows the pointer along the slider's area.
		/// </summary>
		internal override void OnDragged(Point screenPosition)
		{
			Rectangle area = DrawArea;
			if (Orientation == OrientationType.Horizontal && area.Width > 0)
			{
				Value = (screenPosition.X - area.Left) / area.Width;
			}
			else if (Orientation == OrientationType.Vertical && area.Height > 0)
			{
				Value = (screenPosition.Y - area.Top) / area.Height;
			}
		}

		protected override void RemoveOwnEventHandlers()
		{
			Changed = null;
		}
	}
}
