/*
 * A slider that draws an empty icon before the track and a full icon after it: left and right when
 * horizontal, above and below otherwise. The constructor sets fixed track, knob and icon materials
 * and sizes. The icon materials and sizes are editor properties. GetPreloadData registers them for
 * preloading, and SaveToXml and LoadFromXml carry them through the layout XML next to the base
 * slider data.
 */
namespace SoulcraftArena.UI.Controls
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using Delta.UserInterface;
	using Delta.UserInterface.Controls;
	using Delta.UserInterface.Materials;
	using Delta.Utilities.Helpers.Preloading;
	using Delta.Utilities.Xml;
	using Delta.Utilities.Datatypes;

    public class SoulcraftSlider : Slider
	{
		#region XML Properties

		/// <summary>
		/// SaveToXml and LoadFromXml both use these names, so renaming one changes both sides of
		/// the stored format.
		/// </summary>
		private const string EmptyIconProperty = "EmptyIcon";
		private const string EmptyIconSizeProperty = "EmptyIconSize";
		private const string FullIconProperty = "FullIcon";
		private const string FullIconSizeProperty = "FullIconSize";

		#endregion

		#region Properties

		[Browsable(true)]
		[DisplayName("Full icon")]
		[Description("Icon for full slider")]
		public Material FullIcon {
			get;
			set;
		}

		[Browsable(true)]
		[DisplayName("Full icon")]
		[Description("Icon for empty slider")]
		public Material EmptyIcon {
			get;
			set;
		}
		[Browsable(true)]
		[DisplayName("Full icon Size")]
		[Description("Size of the full icon.")]
		public Size FullIconSize {
			get;
			set;
		}

		[Browsable(true)]
		[DisplayName("Empty icon Size")]
		[Description("Size of the empty icon.")]
		public Size EmptyIconSize {
			get;
			set;
		}

		#endregion

		#region Constructor

		public SoulcraftSlider() : this(false) {
		}

		public SoulcraftSlider(bool constructFromContent) : base(constructFromContent) {
			this.VerticalMaterial = new Material("MusicLineVertical");
			this.HorizontalMaterial = new Material("MusicLine");
			// The default material starts as the horizontal track material, not the vertical one.
			this.DefaultMaterial = this.HorizontalMaterial;
			this.SliderMaterial = new Material("DotNormal");
			this.Size = new Size(0.3955078f, 0.0107421875f);
			this.SliderSize = new Size(0.0390625f, 0.0390625f);
			FullIcon = new Material("MusicLoud");
			FullIconSize = new Size(0.037109375f, 0.029296875f);
			EmptyIcon = new Material("MusicSilent");
			EmptyIconSize = new Size(0.021484375f, 0.029296875f);
		}

		#endregion

		/// <summary>
		/// The icons are drawn after the base slider, so they land on top of anything it draws in
		/// the same area. Each icon is skipped when its material is null, and both are drawn with
		/// ClipArea so they clip like the rest of the control.
		/// </summary>
		protected override void DrawControl() {
			base.DrawControl();
			if (Orientation == Delta.UserInterface.LayoutProperties.OrientationType.Horizontal) {
				if (EmptyIcon != null) {
					// The empty icon sits flush against the track's left edge and is centered
					// vertically. With DrawArea.Left 0.3, Center.Y 0.5 and the default empty icon
					// size, the rectangle starts at x 0.278515625 and y 0.4853515625.
					Delta.Utilities.Datatypes.Rectangle leftArea = new Delta.Utilities.Datatypes.Rectangle(
						DrawArea.Left - EmptyIconSize.Width, DrawArea.Center.Y - (EmptyIconSize.Height / 2), EmptyIconSize.Width, 
						EmptyIconSize.Height);
					EmptyIcon.Draw(leftArea, ClipArea);
				}
				if (FullIcon != null) {
					// The full icon starts exactly at the track's right edge and is centered on
					// the same line as the empty icon.
					Delta.Utilities.Datatypes.Rectangle rightArea = new Delta.Utilities.Datatypes.Rectangle(
						DrawArea.Right, DrawArea.Center.Y - (FullIconSize.Height / 2),
						FullIconSize.Width, FullIconSize.Height);
					FullIcon.Draw(rightArea, ClipArea);
				}
			} else {
				if (EmptyIcon != null) {
					// In the vertical layout, the empty icon sits directly above the track's top
					// edge and the full icon directly below its bottom edge, both shifted left by
					// half the empty icon's width.
					Delta.Utilities.Datatypes.Rectangle topArea = new Delta.Utilities.Datatypes.Rectangle(
					DrawArea.Left - (EmptyIconSize.Width / 2), DrawArea.Top - EmptyIconSize.Height,
					EmptyIconSize.Width, EmptyIconSize.Height);
					EmptyIcon.Draw(topArea, ClipArea);
				}
				if (FullIcon != null) {
					Delta.Utilities.Datatypes.Rectangle bottomArea = new Delta.Utilities.Datatypes.Rectangle(
					DrawArea.Left - (EmptyIconSize.Width / 2), DrawArea.Bottom,
					FullIconSize.Width, FullIconSize.Height);
					FullIcon.Draw(bottomArea, ClipArea);
				}
			}
		}

		#region Preloading

		/// <summary>
		/// Adds both icon materials by name so they load with the rest of the UI; a null icon is
		/// left out.
		/// </summary>
		public override void GetPreloadData(BasePreloadData data) {
			base.GetPreloadData(data);

			if (FullIcon != null) {
				data.AddUIMaterial(FullIcon.Name);
			}
			if (EmptyIcon != null) {
				data.AddUIMaterial(EmptyIcon.Name);
			}
		}

		#endregion

		#region Xml

		public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info) {
			Delta.Utilities.Xml.XmlNode node = base.SaveToXml(parentNode, info);
			// Sizes and icons are written only in XmlFile mode; other modes save just the base
			// slider data. Each icon is written as a list of zero or one material, so a null icon
			// is stored as an empty list.
			if (info.Mode == LoadSaveMode.XmlFile) {
				node.AddAttribute(EmptyIconSizeProperty, EmptyIconSize.ToString());
				node.AddAttribute(FullIconSizeProperty, FullIconSize.ToString());

				var emptyIconList = new List<Material>();
				if (EmptyIcon != null) {
					emptyIconList.Add(EmptyIcon);
				}
				info.ListToXml(node, EmptyIconProperty, emptyIconList);

				var fullIconList = new List<Material>();
				if (FullIcon != null) {
					fullIconList.Add(FullIcon);
				}
				info.ListToXml(node, FullIconProperty, fullIconList);
			}
			return node;
		}

		public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info) {
			base.LoadFromXml(node, info);

			// Read only in XmlFile mode, matching the save, which writes these attributes only then.
			if (info.Mode == LoadSaveMode.XmlFile) {
				EmptyIconSize = Size.FromString(node.GetAttribute(EmptyIconSizeProperty, false));
				FullIconSize = Size.FromString(node.GetAttribute(FullIconSizeProperty, false));
			}
			// Icons are read in every mode. Only the first material of each list is used, and an
			// empty list keeps the icon the control already has.
			var emptyIcon = info.ListFromXml<Material>(node, EmptyIconProperty);
			if (emptyIcon.Count > 0) {
				EmptyIcon = emptyIcon[0];
			}
			var fullIcon = info.ListFromXml<Material>(node, FullIconProperty);
			if (fullIcon.Count > 0) {
				FullIcon = fullIcon[0];
			}
		}

		#endregion
	}
}
