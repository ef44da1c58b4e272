// Stand-in for the Delta engine's particle modifiers: the curves and values an emitter is given, kept as set.
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Effects.Modifiers
{
	public enum ParticlePhysicsShape { }

	/// <summary>What changes a particle over its lifetime.</summary>
	public abstract class BaseModifier { }

	public class PositionModifier : BaseModifier
	{
		public Vector Gravity { get; set; }
		public bool MovementRotation { get; set; }
		public bool RelativeToEmitter { get; set; }
		public Graph VelocityGraphX { get; set; }
		public Graph VelocityGraphY { get; set; }
		public Graph VelocityGraphZ { get; set; }
	}

	public class SizeModifier : BaseModifier
	{
		public Graph SizeGraph { get; set; }
		public Graph WidthGraph { get; set; }
		public Graph HeightGraph { get; set; }
	}

	public class FadeModifier : BaseModifier
	{
		public Graph AdvancedAlphaFade { get; set; }
		public Graph RedGraph { get; set; }
		public Graph GreenGraph { get; set; }
		public Graph BlueGraph { get; set; }
	}

	public class RotationModifier : BaseModifier
	{
		public Range Rotation { get; set; }
	}

	public class PhysicsModifier : BaseModifier
	{
		public ParticlePhysicsShape PhysicsShapeType { get; set; }
		public float Friction { get; set; }
		public float Mass { get; set; }
		public float Restitution { get; set; }
		public float SizeToPhysicalFactor { get; set; }
	}
}
