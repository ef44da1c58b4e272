using Android.Runtime;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.Entities.Environment.LifeTimeEntities
{
	/// <summary>
	/// A growing rectangle that deals damage to units inside it.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class RectangleExtendingDamageEntity : BaseLifeTimeEntity
	{
		#region Variables
		private Size size;

		/// <summary>
		/// Rectangle
		/// 
		/// |     |
		/// 0 --- 1
		/// |     |
		/// 2 --
		/// 
		/// </summary>
		private Point rectTopLeft;
		private Point rectTopRight;
		private Point rectBottomLeft;
		private Point rectTopLeftToTopRightDirection;
		private Point rectTopLeftToBottomLeftDirection;
		#endregion

		#region Properties
		/// <summary>
		/// The damage of the rectangle.
		/// </summary>
		public Damage Damage
		{
			get;
			protected set;
		}
		/// <summary>
		/// The size of the rectangle. W x H.
		/// </summary>
		public Size Size
		{
			get { return size; }
			private set
			{
				size = value;
				UpdateCollisionRectangle();
			}
		}
		/// <summary>
		/// How the sizes velocity.
		/// </summary>
		public Size SizeVelocity
		{
			get;
			private set;
		}
		/// <summary>
		/// The time span how long sizes velocity is executed.
		/// </summary>
		public float VelocityTime
		{
			get;
			private set;
		}
		/// <summary>
		/// The interval in which damage is dealt.
		/// If this is 0 or lower, the damage will be constant.
		/// </summary>
		public float DamageInterval
		{
			get;
			private set;
		}
		#endregion

		#region Constrcutors
		/// <summary>
		/// Creates a new instance of a <see cref="RectangleExtendingDamageEntity"/> class.
		/// </summary>
		public RectangleExtendingDamageEntity()
			: this(null, Vector.Zero, Size.Zero, Size.Zero, 0, Vector.Zero, 0, new Damage(), 0)
		{

		}
		/// <summary>
		/// Creates a new instance of a <see cref="RectangleExtendingDamageEntity"/> class.
		/// </summary>
		public RectangleExtendingDamageEntity(BaseUnit setCaster, Vector setPosition, Size initialSize, Size sizeVelocity, float velocityTime, Vector orientation, float setDuration, Damage setDamage, float damageInterval)
			: base(setCaster, setPosition, setDuration)
		{
			SizeVelocity = sizeVelocity;
			VelocityTime = velocityTime;
			Orientation = orientation;
			// Orientation is set before Size because the Size setter builds the corners from
			// RotationMatrix, so the rotation must already be in place.
			Size = initialSize;
			Damage = setDamage;
			DamageInterval = damageInterval;

			// This runs after Size so the edge directions are taken from corners that already
			// exist.
			UpdateCollisionRectangleFull();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Updates the size of the rectangle and deals damage to units inside it.
		/// </summary>
		public override void Tick()
		{
			base.Tick();

			// The rectangle grows only during the first VelocityTime seconds of its life and keeps
			// its last size afterwards.
			if (LifeTime <= VelocityTime)
			{
				// Growth is scaled by the tick length, so a SizeVelocity of 2 x 4 adds 2 to the
				// width and 4 to the height per second, whatever the frame rate.
				Size += (SizeVelocity * Time.TickDelta);
			}

			if (Time.CheckEvery(DamageInterval))
			{
				bool playDmgSound = false;
				// With a positive interval, each hit deals Strength times the interval, so the
				// damage per second stays at Strength. For example, a Strength of 10 with an
				// interval of 0.5 deals 5 per hit, twice a second. With an interval of 0 or less,
				// each hit deals the full Strength.
				Damage dmg = new Damage(DamageInterval <= 0 ? Damage.Strength : (Damage.Strength * DamageInterval), Damage.ArmorModifiers, Damage.DamageType);
				// The search circle is centred HeightHalf from Position along Direction, and its
				// radius is half the diagonal, so it holds the corners. Only entities returned by
				// this query are tested against the exact rectangle below.
				ParentLevel.ForEachEntity2D(
					delegate(BaseEntity entity)
					{
						BaseUnit unit = entity as BaseUnit;
						// The caster is never hurt by its own area.
						if (unit != null && unit != Caster)
						{
							float unitRadius = unit.HitRadius;
							// Each corner is pushed outward along both edge directions by the
							// unit's hit radius. A unit whose circle overlaps the edge is then
							// caught, even when its centre is outside. With a radius of 0.5, every
							// side moves out by 0.5.
							Point rectTL = rectTopLeft + (-rectTopLeftToTopRightDirection - rectTopLeftToBottomLeftDirection) * unitRadius;
							Point rectTR = rectTopRight + (rectTopLeftToTopRightDirection - rectTopLeftToBottomLeftDirection) * unitRadius;
							Point rectBL = rectBottomLeft + (-rectTopLeftToTopRightDirection + rectTopLeftToBottomLeftDirection) * unitRadius;
							if (CollisionHelper.InsideRectangle(new Point(unit.Position), rectTL, rectTR, rectBL))
							{
								unit.TakeDamage(Caster, dmg, true);
								playDmgSound = true;
							}
						}

						// Returning true for every entity lets the scan visit all of them.
						return true;
					}, Position + (Direction * Size.HeightHalf), MathHelper.Sqrt(Size.WidthHalf * Size.WidthHalf + Size.HeightHalf * Size.HeightHalf));

				// The hit sound plays at most once per damage interval, no matter how many units
				// were hit.
				if (playDmgSound && SoundHitEffectName != "")
				{
					// The volume depends on the distance from the local player's character to the
					// area.
					Sound.Play(SoundHitEffectName, Sound.GetVolume(MultiplayerSystem.Instance.OwnCharacter.Position, Position));
				}
			}
		}
		/// <summary>
		/// Updates all collision planes.
		/// </summary>
		protected void UpdateCollisionRectangle()
		{
			Matrix rotMat = RotationMatrix;

			// In the local frame, the top edge passes through the origin and is centred on the
			// width, and the body extends Height along negative y. A size of 4 x 6 gives the
			// corners (-2,0), (2,0) and (-2,-6).
			Point originalTopLeft = new Point(-Size.WidthHalf, 0);
			Point originalTopRight = new Point(+Size.WidthHalf, 0);
			Point originalBottomLeft = new Point(-Size.WidthHalf, -Size.Height);

			Point.Transform(ref originalTopLeft, ref rotMat, out rectTopLeft);
			Point.Transform(ref originalTopRight, ref rotMat, out rectTopRight);
			Point.Transform(ref originalBottomLeft, ref rotMat, out rectBottomLeft);

			// The corners are rotated about the origin first and only then moved to Position, so
			// the rotation happens around the top edge's midpoint.
			Point offset = new Point(Position);

			rectTopLeft += offset;
			rectTopRight += offset;
			rectBottomLeft += offset;
		}
		/// <summary>
		/// Updates the edge directions of the rectangle.
		/// </summary>
		protected void UpdateCollisionRectangleFull()
		{
			// Both directions are normalized so that scaling them by a hit radius gives a world
			// distance. They change only when the rotation changes, not when the size does.
			rectTopLeftToTopRightDirection = Point.Normalize(rectTopRight - rectTopLeft);
			rectTopLeftToBottomLeftDirection = Point.Normalize(rectBottomLeft - rectTopLeft);
		}

		/// <summary>
		/// Renders the debug outline of the rectangle.
		/// </summary>
		public override void Render()
		{
			base.Render();

			if (Setup.RenderDebug)
			{
				Sphere.DrawOutline(new Vector(rectTopLeft, Position.Z), 0.25f, Color.Red);
				Sphere.DrawOutline(new Vector(rectTopRight, Position.Z), 0.25f, Color.Green);
				Sphere.DrawOutline(new Vector(rectBottomLeft, Position.Z), 0.25f, Color.Yellow);

				// A fixed radius of 1 previews the expanded test rectangle.
				float unitRadius = 1;
				Point rectTL = rectTopLeft + (-rectTopLeftToTopRightDirection - rectTopLeftToBottomLeftDirection) * unitRadius;
				Point rectTR = rectTopRight + (rectTopLeftToTopRightDirection - rectTopLeftToBottomLeftDirection) * unitRadius;
				Point rectBL = rectBottomLeft + (-rectTopLeftToTopRightDirection + rectTopLeftToBottomLeftDirection) * unitRadius;
				Sphere.DrawOutline(new Vector(rectTL, Position.Z), 0.25f, Color.Red);
				Sphere.DrawOutline(new Vector(rectTR, Position.Z), 0.25f, Color.Green);
				Sphere.DrawOutline(new Vector(rectBL, Position.Z), 0.25f, Color.Yellow);

				// Top Left
				Line.Draw(new Vector(rectTopLeft, Position.Z + 0.25f), new Vector(rectTopRight, Position.Z + 0.25f), Color.Red);
				Line.Draw(new Vector(rectTopLeft, Position.Z + 0.25f), new Vector(rectBottomLeft, Position.Z + 0.25f), Color.Red);

				// Bottom Right
				Point br = rectBottomLeft + (rectTopRight - rectTopLeft);
				Line.Draw(new Vector(br, Position.Z + 0.25f), new Vector(rectTopRight, Position.Z + 0.25f), Color.Red);
				Line.Draw(new Vector(br, Position.Z + 0.25f), new Vector(rectBottomLeft, Position.Z + 0.25f), Color.Red);
			}
		}
		#endregion
	}
}
