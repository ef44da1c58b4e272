using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities {
	/// <summary>
	/// Class containing information/data about a sun in the level.
	/// </summary>
	[Android.Runtime.Preserve(AllMembers = true)]
	public class SunEntity : BaseEntity {
		/// <summary>
		/// Allows you to set position of Entity in world space
		/// </summary>
		public override Vector Position {
			get { return base.Position; }
			set {
				if(MoveZeroPoint == true) {
					// With MoveZeroPoint set, the zero point moves by the same step, so the light
					// direction stays the same while the sun is dragged.
					ZeroPoint += value - Position;
				}

				// The light points from the zero point to the sun; for example a sun at (0,0,10)
				// with zero point at the origin gives a direction of (0,0,10).
				Vector lightDirection = value - ZeroPoint;
				// Update the parent scene's light direction.
				if(ParentLevel != null) {
					ParentLevel.LightDirection = lightDirection;
				}

				// Set last, because the step above uses the old Position to work out how far the
				// sun moved.
				base.Position = value;
			}
		}
		/// <summary>
		/// Reference point the light direction is measured from
		/// </summary>
		public Vector ZeroPoint { get; set; }
		/// <summary>
		/// Moves zero point when position is changed.
		/// </summary>
		public bool MoveZeroPoint { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public SunEntity()
			: this(Vector.Zero, Vector.Zero) {
		}
		/// <summary>
		/// Constructor with position.
		/// </summary>
		public SunEntity(Vector setPosition)
			: this(setPosition, Vector.Zero) {
		}
		/// <summary>
		/// Constructor with position and orientation.
		/// </summary>
		public SunEntity(Vector setPosition, Vector setOrientation)
			: base(setPosition, setOrientation) {
			// Start the zero point at the initial position.
			ZeroPoint = setPosition;
		}
		/// <summary>
		/// Renders a line and a box marking the zero point of this sun.
		/// </summary>
		public override void Render() {
			base.Render();

			// Render a line between this object and the zero point.
			Line.Draw(Position, ZeroPoint, Color.Yellow);

			// Render a box at the zero point.
			Vector zeroPointBoxSize = new Vector(0.25f, 0.25f, 0.25f);
			// The box reaches 0.25 in each direction, so it is half a unit wide on every axis.
			Box.DrawOutline(ZeroPoint - zeroPointBoxSize, ZeroPoint + zeroPointBoxSize, Color.Grey);
		}
	}
}
