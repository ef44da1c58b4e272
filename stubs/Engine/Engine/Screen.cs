// Stand-in for the Delta engine's Screen: the window's quadratic screen space and the current camera's view,
// used to project between world and screen; nothing is drawn.
using System;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;

namespace Delta.Engine
{
	public static class Screen
	{
		#region Fields
		/// <summary>1 / tan(30 degrees): a vertical field of view of 60 degrees.</summary>
		private static readonly float focalLength = 1f / (float)Math.Tan(Math.PI / 6);
		#endregion

		#region Properties
		/// <summary>Visible area in quadratic space: x from 0 to 1, y centred on 0.5 with the window's aspect.</summary>
		public static Rectangle Area
		{
			get
			{
				float height = Application.Window.ViewportPixelHeight / Application.Window.ViewportPixelWidth;
				return new Rectangle(0, 0.5f - height / 2, 1, height);
			}
		}

		/// <summary>Window width in pixels.</summary>
		public static float ActualWidth { get { return Application.Window.ViewportPixelWidth; } }

		public static Color BackgroundColor { get; set; }

		/// <summary>World matrix of the current camera, set by the camera: it sits at Translation and looks along -Front.</summary>
		public static Matrix ViewInverse { get; set; } = Matrix.Identity;
		#endregion

		#region Methods
		/// <summary>A size relative to the whole screen (0 to 1 on both axes) in quadratic space.</summary>
		public static Size ToQuadraticSpace(Size size)
		{
			return new Size(size.Width, size.Height * Area.Height);
		}

		/// <summary>Screen position of a world position; Z is its depth in front of the camera, negative when behind.</summary>
		public static Vector Project(Vector position)
		{
			Vector offset = position - ViewInverse.Translation;
			float depth = -Vector.Dot(offset, ViewInverse.Front);
			if (depth <= 0)
			{
				return new Vector(0, 0, -1);
			}
			float scale = focalLength * Area.Height / 2 / depth;
			return new Vector(0.5f + Vector.Dot(offset, ViewInverse.Right) * scale,
				0.5f - Vector.Dot(offset, ViewInverse.Up) * scale, depth);
		}

		/// <summary>Ray from the camera through a screen position.</summary>
		public static Ray GetRayFromScreenPoint(Point screenPosition)
		{
			float scale = 2 / (focalLength * Area.Height);
			Vector direction = -ViewInverse.Front + ViewInverse.Right * ((screenPosition.X - 0.5f) * scale) +
				ViewInverse.Up * ((0.5f - screenPosition.Y) * scale);
			return new Ray(ViewInverse.Translation, direction);
		}
		#endregion
	}
}
