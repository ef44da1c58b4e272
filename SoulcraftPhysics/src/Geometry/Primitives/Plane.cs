using Delta;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Cameras;
using Delta.Utilities.Datatypes;
using System;

namespace SoulcraftPhysics.Geometry.Primitives
{
	public class Plane : Primitive
	{
		#region Variables

		private Vector normal;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the normal of the plane.
		/// </summary>
		public Vector Normal
		{
			get
			{
				return normal;
			}
			set
			{
				// Normalizes non-unit input so that DistanceTo returns a true signed distance.
				if ( !value.IsNormalized )
					value.Normalize();
				this.normal = value;
			}
		}

		/// <summary>
		/// Gets or sets the D distance value of the plane.
		/// 
		/// D is the distance between the plane and the origin: Dot(Normal, Pos) + D = 0
		/// </summary>
		public float D { get; set; }
		#endregion

		public Plane( Vector setNormal, Vector setPosition )
			: base( PrimitiveType.Plane )
		{
			this.Position = setPosition;
			this.LastPosition = setPosition;
			this.Normal = setNormal;
			// Derived once from Normal and Position. Later changes to Normal, Position or D do not
			// keep them consistent.
			this.D = -Vector.Dot( Normal, Position );
		}

		public override void Draw( Delta.Utilities.Datatypes.Color color )
		{
		}

		/// <summary>
		/// Signed distance: positive on the side the normal points to. Example: normal (0,0,1), D
		/// -2 gives 1 for z = 3.
		/// </summary>
		public float DistanceTo( Vector position )
		{
			return Vector.Dot( this.Normal, position ) + this.D;
		}

		#region Tests

		public static class Tests
		{
			public static void Intersect()
			{
			}
		}

		#endregion
	}
}
