/*
 * Abstract base for physics shapes: it holds a type tag, position, previous position and
 * orientation. Movement and PositionChanged are derived from the two positions. Subclasses
 * override the bounding-box methods, which default to an empty box and to the static box.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using System;

namespace SoulcraftPhysics.Geometry.Primitives
{
	public abstract class Primitive
	{
		public PrimitiveType Type { get; private set; }

		public Vector Position { get; set; }
		public Vector LastPosition { get; set; }
		/// <summary>
		/// Setting Movement keeps Position and moves LastPosition back instead; for example, with
		/// Position (5,0,0) and Movement set to (2,0,0), LastPosition becomes (3,0,0).
		/// </summary>
		public Vector Movement {get {return this.Position - this.LastPosition;} set {this.LastPosition = this.Position - value;}}

		public Vector Orientation { get; set; }

		public bool PositionChanged
		{
			get
			{
				// If the position changed less than one centimeter, it's considered unchanged
				return Movement.Length >= 0.010000001f;
			}
		}

		public Primitive( PrimitiveType setType )
		{
			Type = setType;
			this.Position = Vector.Zero;
			this.LastPosition = Vector.Zero;
			this.Orientation = Vector.Zero;
		}

		public abstract void Draw( Delta.Utilities.Datatypes.Color color );

		public virtual BoundingBox GetBoundingBox()
		{
			return new BoundingBox();
		}

		public virtual BoundingBox GetMovingBoundingBox()
		{
			return GetBoundingBox();
		}
	}
}
