// Stand-in for the Delta engine's effects: activation, pause and lifetime state, no particles are drawn.
using System.Collections.Generic;
using Delta.Engine;
using Delta.Rendering.Effects.Emitters;
using Delta.Rendering.Enums;
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Effects
{
	public class Effect
	{
		public static RenderLayer DefaultDrawLayer => RenderLayer.Game;
		public static bool AllEffectsPaused { get; set; }
		public static bool DisablePhysics { get; set; }

		public bool IsActive { get; protected set; }
		public bool IsManaged { get; set; } = true;
		public bool IsVisible { get; set; } = true;
		public Vector Position { get; set; }
		public Vector Rotation { get; set; }

		/// <summary>Deactivates every managed effect.</summary>
		public static void KillAllActives()
		{
			foreach (Effect effect in EffectManager.Instance.ActiveEffects.ToArray())
			{
				effect.Deactivate();
			}
			EffectManager.Instance.ActiveEffects.Clear();
		}

		/// <summary>Advances the effect by one frame; the manager calls it for managed effects.</summary>
		public virtual void Run() { }

		public void Render() { }

		/// <summary>Stops the effect. It stays in the manager's list until that list is next read.</summary>
		public virtual void Deactivate() => IsActive = false;
	}

	/// <summary>
	/// An effect of emitters. It lives until every emitter has stopped spawning and its last
	/// particle's lifetime is over; then, if KillWhenFinished, it deactivates itself.
	/// </summary>
	public class ParticleEffect : Effect
	{
		private readonly List<SpawnEmitter> emitters = new List<SpawnEmitter>();
		private float elapsed;

		public ParticleEffect(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public bool KillWhenFinished { get; set; } = true;
		public bool IsPaused { get; set; }
		public int EmitterCount => emitters.Count;

		public SpawnEmitter GetEmitter(int index) => emitters[index];

		public void Add(SpawnEmitter emitter) => emitters.Add(emitter);

		public void Activate(Vector position)
		{
			Position = position;
			elapsed = 0;
			foreach (SpawnEmitter emitter in emitters)
			{
				emitter.StoppedAt = -1;
			}
			IsActive = true;
			if (IsManaged)
			{
				EffectManager.Instance.Add(this);
			}
		}

		public void StopEmitters()
		{
			foreach (SpawnEmitter emitter in emitters)
			{
				if (emitter.StoppedAt < 0)
				{
					emitter.StoppedAt = elapsed;
				}
			}
		}

		public override void Run()
		{
			if (!IsActive || IsPaused || AllEffectsPaused)
			{
				return;
			}
			elapsed += Time.RenderDelta;
			if (KillWhenFinished && emitters.TrueForAll(emitter => emitter.IsFinished(elapsed)))
			{
				Deactivate();
			}
		}
	}

	/// <summary>Keeps the managed effects that were activated and runs them once a frame while enabled.</summary>
	public class EffectManager
	{
		private readonly List<Effect> activeEffects = new List<Effect>();

		public static EffectManager Instance { get; } = new EffectManager();

		public bool IsEnabled { get; set; } = true;

		/// <summary>The active managed effects; deactivated ones drop out when the list is read.</summary>
		public List<Effect> ActiveEffects
		{
			get
			{
				activeEffects.RemoveAll(effect => !effect.IsActive);
				return activeEffects;
			}
		}

		internal void Add(Effect effect)
		{
			if (!activeEffects.Contains(effect))
			{
				activeEffects.Add(effect);
			}
		}

		public void Run()
		{
			if (IsEnabled)
			{
				foreach (Effect effect in ActiveEffects.ToArray())
				{
					effect.Run();
				}
			}
		}
	}
}
