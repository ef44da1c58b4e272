using SoulcraftArena.Entities.Units;
using SoulcraftArena.Forces;

namespace SoulcraftArena.Components
{
	/// <summary>
	/// Pushes the unit based on movement speed and its set strength.
	/// </summary>
	public class MovementPushForceApply : BaseForceApply
	{
		#region Methods

		/// <summary>
		/// Applys the ForceApply component to a unit.
		/// </summary>
		/// <param name="unit">Unit being affected by the force.</param>
		public override void Apply(BaseUnit unit)
		{
			// Strength and falloff resolve to 0 when unset, and both are then scaled by their
			// multipliers.
			float strength = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Strength, Component.ComponentProperties, 0.0f), ComponentMultiplierType.ForceStrength);
			float falloff = Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(Falloff, Component.ComponentProperties, 0.0f), ComponentMultiplierType.ForceFalloff);

			// Push strength scales with the unit's movement speed. Example: strength 2 at speed 3
			// gives a push of 6 along the direction.
			unit.ForceSystem.Forces.Add(new PushForce(Component.ComponentProperties.GetVector(ComponentVectorType.Direction) * strength * unit.StatProperties.GetStat(StatType.MovementSpeed), falloff, FalloffType));
		}

		#endregion
	}
}
