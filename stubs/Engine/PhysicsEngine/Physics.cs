// Stand-in for the Delta engine's physics: bodies and force fields keep what they are set to, nothing is simulated.
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;

namespace Delta.PhysicsEngine
{
	public static class Physics
	{
		public static readonly Vector DefaultGravity = new Vector(0, 0, -9.81f);

		public static Vector Gravity { get; set; } = DefaultGravity;
		public static bool IsPaused { get; set; }
		public static bool Multithreading { get; set; }

		public static PhysicsBody CreateSphere(Vector position, float radius) => new PhysicsBody { Position = position };

		public static PhysicsBody CreateTriangleMesh(Mesh mesh, Matrix transform, bool isStatic) =>
			new PhysicsBody { Position = transform.Translation, IsStatic = isStatic };

		public static ForceField CreateWindForceField(Vector direction, float strength, float variation) => new ForceField();

		public static ExplosionForceField CreateExplosionForceField(Vector position, float strength, float radius) =>
			new ExplosionForceField { Position = position };

		public static void RemoveAllForceFields() { }

		public static void Clear() { }
	}

	public class PhysicsBody
	{
		public Vector Position { get; set; }
		public bool IsStatic { get; set; }
		public float Mass { get; set; } = 1;

		public void DrawDebug() { }
		public void Remove() { }
	}

	public class ForceField
	{
		public bool Enabled { get; set; }
	}

	public class ExplosionForceField : ForceField
	{
		public Vector Position { get; set; }

		/// <summary>Pushes the bodies around its position once (there are none to push).</summary>
		public void Apply() { }
	}
}
