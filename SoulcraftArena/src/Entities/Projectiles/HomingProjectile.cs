/*
 * Steers the projectile toward its target each tick: while the target unit exists and is alive and
 * the projectile has not hit yet, the flight direction is reset to point from the projectile to
 * the target's current position, and then the base projectile tick runs.
 */
using Android.Runtime;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Models;
using Delta.Rendering.Models.Particles;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Entities.Projectiles
{
    [Preserve( AllMembers = true )]
    public class HomingProjectile : BaseProjectile
    {
		public override void Tick()
        {
			BaseUnit target = ComponentProperties.GetUnit(ComponentUnitType.Target);

			if (target != null && !wasHit && !target.IsDead)
			{
				Direction = target.Position - Position;

				if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server
					|| MultiplayerSystem.Instance.Mode == MultiplayerMode.Single)
				{
					// does not hit
					if (target.IsDead)
					{
						OnHit(null, Time.TickDelta * 2.0f);
					}
				}
			}
			// This runs even when there is no target, so the projectile keeps flying along its
			// last direction.
			base.Tick();
        }
    }
}
