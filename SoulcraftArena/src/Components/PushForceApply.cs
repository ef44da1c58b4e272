using SoulcraftArena.Entities.Units;
using SoulcraftArena.Forces;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Pushes the unit in a direction.
	/// </summary>
	public class PushForceApply : BaseForceApply
	{
		#region Methods

		/// <summary>
		/// Applys the ForceApply component to a unit.
		/// </summary>
		/// <param name="unit">Unit being affected by the force.</param>
		public override void Apply(BaseUnit unit)
		{
			// Rooted units ignore pushes entirely.
			if (unit.StatProperties.HasBuff(BuffType.Root))
			{
				return;
			}
			// Slows reduce how much affect the force push has.
			float speedRatio = 1.0f;
			if (unit.StatProperties.HasBuff(BuffType.Slow))
			{
				// SlowAmount is taken as a fraction. Example: a slow of 0.4 leaves 60 percent of
				// the push.
				speedRatio = 1.0f - unit.StatProperties.GetStat(StatType.SlowAmount);
			}

			float strength = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Strength, Component.ComponentProperties, 0.0f), ComponentMultiplierType.ForceStrength);
			float falloff = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Falloff, Component.ComponentProperties, 0.0f), ComponentMultiplierType.ForceFalloff);

			// Unset strength gives a zero push vector, but a force is still added.
			unit.ForceSystem.Forces.Add(new PushForce(Component.ComponentProperties.GetVector(ComponentVectorType.Direction) * strength * speedRatio, falloff, FalloffType));
		}

		#endregion
	}
}
