namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Forces;
    using SoulcraftArenaServerDatatypes;
    using System.Globalization;

    /// <summary>This target apply adds a magnetic force between the caster and the target to the unit.</summary>
    public class MagneticForceApply : BaseTargetApply
    {
        private const string StrengthProperty = "Strength";

        private const string MaxMovementDistanceProperty = "MaxMovementDistance";

        private const string UseTargetCurrentPositionProperty = "UseTargetCurrentPosition";

        /// <summary>Gets or sets the strength (a parameter value).</summary>
        /// <value>The strength.</value>
        public ParameterValue Strength { get; set; }

        /// <summary>Gets or sets the maximum movement distance (a parameter value).</summary>
        /// <value>The maximum movement distance.</value>
        public ParameterValue MaxMovementDistance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use target current position (a parameter boolean).
        /// </summary>
        /// <value><c>true</c> if [use target current position]; otherwise, <c>false</c>.</value>
        public ParameterBoolean UseTargetCurrentPosition { get; set; }

        /// <summary>Initializes a new instance of the <see cref="MagneticForceApply" /> class.</summary>
        public MagneticForceApply()
        {
            this.Strength = new ParameterValue();
            this.MaxMovementDistance = new ParameterValue();
            this.UseTargetCurrentPosition = new ParameterBoolean();
        }

        /// <summary>Applies the specified unit.</summary>
        /// <param name="unit">The unit.</param>
        public override void Apply(BaseUnit unit)
        {
            BasePlayer caster = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster) as BasePlayer;
            BaseUnit target = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Target);

            // The caster must be a player. If the caster is any other unit, or there is no target,
            // no force is added.
            if (caster != null && target != null)
            {
                // Strength defaults to 0.01 when unset, before the ForceStrength multiplier is
                // applied.
                float strength = this.Component.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Strength, this.Component.ComponentProperties, 0.01f), ComponentMultiplierType.ForceStrength);
                // When this is true, the force follows the target unit as it moves. Otherwise it
                // uses a copy of the target's position taken now.
                if (ParameterBoolean.GetValue(this.UseTargetCurrentPosition, this.Component.ComponentProperties, false))
                {
                    // The maximum movement distance defaults to 12 when unset.
                    unit.ForceSystem.Forces.Add(new MagneticForce(strength, caster, target, ParameterValue.GetValue(this.MaxMovementDistance, this.Component.ComponentProperties, 12)));
                }
                else
                {
                    unit.ForceSystem.Forces.Add(new MagneticForce(strength, caster, target.Position, ParameterValue.GetValue(this.MaxMovementDistance, this.Component.ComponentProperties, 12)));
                }
            }
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            // These attribute names must match the ones read in LoadFromXml.
            node.AddAttribute(StrengthProperty, this.Strength.ToString());
            node.AddAttribute(MaxMovementDistanceProperty, this.MaxMovementDistance.ToString());
            node.AddAttribute(UseTargetCurrentPositionProperty, this.UseTargetCurrentPosition.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            this.Strength = ParameterValue.Parse(node.GetAttribute(StrengthProperty, false));
            this.MaxMovementDistance = ParameterValue.Parse(node.GetAttribute(MaxMovementDistanceProperty, false));
            this.UseTargetCurrentPosition = ParameterBoolean.Parse(node.GetAttribute(UseTargetCurrentPositionProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                // The write order here must mirror ReadFromStream.
                this.Strength.WriteToStream(writer, mode);
                this.MaxMovementDistance.WriteToStream(writer, mode);
                this.UseTargetCurrentPosition.WriteToStream(writer, mode);
            }
        }

        /// <summary>Reads from a stream (for client-server synchronization).</summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                this.Strength.ReadFromStream(reader, mode);
                this.MaxMovementDistance.ReadFromStream(reader, mode);
                this.UseTargetCurrentPosition.ReadFromStream(reader, mode);
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>The clone.</returns>
        public override BaseTargetApply Clone()
        {
            MagneticForceApply component = base.Clone() as MagneticForceApply;
            component.Strength = this.Strength.Clone() as ParameterValue;
            component.MaxMovementDistance = this.MaxMovementDistance.Clone() as ParameterValue;
            // The parameters are cloned so that the copy does not share state with this template.
            component.UseTargetCurrentPosition = this.UseTargetCurrentPosition.Clone() as ParameterBoolean;
            return component;
        }
    }
}
