// Stand-in for the Delta engine's particle emitters: their settings are kept, no particles exist.
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Effects.Modifiers;
using Delta.Rendering.Enums;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Effects.Emitters
{
	/// <summary>Spawns particles from its start delay until stopped.</summary>
	public class SpawnEmitter
	{
		public Vector Position { get; set; }
		public Vector PositionStarted { get; set; }
		public int MaxParticleLimit { get; set; }
		public float StartDelay { get; set; }
		public bool UseOwnMaterialPerParticle { get; set; }
		public BaseMaterial ParticleMaterial { get; set; }
		public Color ParticleBlendColor { get; set; }
		public Model AssociatedModel { get; set; }
		public string AssociatedModelAnimation { get; set; }
		public float ModelAnimationSpeed { get; set; }
		public Range ParticleMaxLifeTime { get; set; }
		public Range ParticleWidth { get; set; }
		public Range ParticleHeight { get; set; }
		public Range ParticleSizeRandomFactor { get; set; }
		public Range ParticleRandomRotationSpeedFactor { get; set; }
		public Range ParticleSpawnRotation { get; set; }
		public float ParticleSpawnDelay { get; set; }
		public PositionRange ParticleSpawnVelocity { get; set; }
		public BillboardMode BillboardMode { get; set; }
		public float ParticleSpawnOffset { get; set; }
		public float ParticleSpawnOffsetIgnoreRadius { get; set; }
		public float ParticleSpawnZOffset { get; set; }
		public bool CastToGround { get; set; }
		public Vector AnimatedRotation { get; set; }
		public Vector InitialRotation { get; set; }
		public int FixedAnimationFrame { get; set; }

		/// <summary>Effect time at which spawning was stopped, or -1 while spawning.</summary>
		internal float StoppedAt { get; set; } = -1;

		/// <summary>Modifiers change particles; there are none to change.</summary>
		public void Add(BaseModifier modifier) { }

		/// <summary>Effect time after which no more particles are spawned.</summary>
		protected virtual float SpawnEnd => StoppedAt >= 0 ? StoppedAt : float.PositiveInfinity;

		internal bool IsFinished(float effectTime) => effectTime >= SpawnEnd + ParticleMaxLifeTime.End;
	}

	/// <summary>Spawns its particles once, after the start delay.</summary>
	public class SpawnOnceEmitter : SpawnEmitter
	{
		protected override float SpawnEnd => StoppedAt >= 0 && StoppedAt < StartDelay ? StoppedAt : StartDelay;
	}
}
