namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Forces;
    using SoulcraftArenaServerDatatypes;

    /// <summary>This force apply pushes the unit into its look direction, scaled by its movement speed.</summary>
    public class LookDirectionForceApply : BaseForceApply
    {
        /// <summary>Applies the specified force to the specified unit.</summary>
        /// <param name="unit">The unit.</param>
        public override void Apply(BaseUnit unit)
        {
            // Strength and falloff default to 0 when unset and are then scaled by the matching
            // component multipliers.
            float strength = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Strength, this.Component.ComponentProperties, 0), ComponentMultiplierType.ForceStrength);
            float falloff = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Falloff, this.Component.ComponentProperties, 0), ComponentMultiplierType.ForceFalloff);
            // The force grows with the unit's movement speed. For example, a strength of 2 on a
            // unit with speed 3 gives a force of 6.
            unit.ForceSystem.Forces.Add(new LookDirectionForce(unit, strength * unit.StatProperties.GetStat(StatType.MovementSpeed), falloff, this.FalloffType));
        }
    }
}
