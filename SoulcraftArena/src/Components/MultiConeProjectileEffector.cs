namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Projectiles;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>Projectile effector that creates several cones.</summary>
    public class MultiConeProjectileEffector : BaseProjectileEffector
    {
        private const string AngleProperty = "Angle";

        private const string AmountProperty = "Amount";

        /// <summary>Gets or sets the angle of the cone, i.e. the area of a pizza slice.</summary>
        /// <value>The angle.</value>
        public ParameterValue Angle { get; set; }

        /// <summary>Gets or sets the amount of projectiles that will be generated.</summary>
        /// <value>The amount.</value>
        public ParameterInteger Amount { get; set; }

        /// <summary>Initializes a new instance of the <see cref="MultiConeProjectileEffector" /> class.</summary>
        public MultiConeProjectileEffector()
        {
            this.Angle = new ParameterValue();
            this.Amount = new ParameterInteger();
        }

        /// <summary>Effects the specified projectiles.</summary>
        /// <param name="projectiles">The projectiles.</param>
        /// <returns>The newly created projectiles.</returns>
        public override IList<BaseProjectile> Effect(IList<BaseProjectile> projectiles)
        {
            // The cone angle defaults to 90 when unset, before the ConeAngle multiplier is
            // applied.
            float angle = this.ComponentProperties.GetMultiplier(ParameterValue.GetValue(this.Angle, this.ComponentProperties, 90), ComponentMultiplierType.ConeAngle);
            IList<BaseProjectile> newProjectiles = new List<BaseProjectile>();
            foreach (BaseProjectile projectile in projectiles)
            {
                // calculate angles
                float currentAngle = AngleHelper.AngleFromDirection(projectile.Direction);
                // The cone is centred on the original projectile's direction, so it starts half
                // the angle to one side.
                float angleStart = currentAngle - (angle * 0.5f);
                // This equals the full cone angle. It is divided by the amount below to give the
                // spacing between projectiles.
                float angleStep = (currentAngle + (angle * 0.5f)) - angleStart;
                // An amount of 0 or less produces no projectiles. The input projectiles are never
                // returned, so the result can be empty.
                int value = ParameterInteger.GetValue(this.Amount, this.ComponentProperties, 0);
                for (int a = 0; a < value; a++)
                {
                    // For example, a 90 degree cone around 0 with 3 projectiles gives directions
                    // of -45, -15 and 15.
                    float actualAngle = angleStart + (a * angleStep) / value;

                    // create new projectile
                    BaseProjectile newProjectile = projectile.Clone();
                    // The component properties are cloned separately so that each new projectile
                    // has its own properties.
                    newProjectile.ComponentProperties = projectile.ComponentProperties.Clone();
                    newProjectile.Direction = AngleHelper.DirectionFromAngle(actualAngle);
                    newProjectiles.Add(newProjectile);
                }
            }

            return newProjectiles;
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            node.AddAttribute(AngleProperty, this.Angle.ToString());
            node.AddAttribute(AmountProperty, this.Amount.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            this.Angle = ParameterValue.Parse(node.GetAttribute(AngleProperty, false));
            // Both parameters must be present in the saved data for the parse to succeed.
            this.Amount = ParameterInteger.Parse(node.GetAttribute(AmountProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                this.Angle.WriteToStream(writer, mode);
                this.Amount.WriteToStream(writer, mode);
            }
        }

        /// <summary>Reads from a stream (for client-server synchronization).</summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                this.Angle.ReadFromStream(reader, mode);
                this.Amount.ReadFromStream(reader, mode);
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>The clone.</returns>
        public override BaseProjectileEffector Clone()
        {
            MultiConeProjectileEffector component = base.Clone() as MultiConeProjectileEffector;
            component.Angle = this.Angle.Clone() as ParameterValue;
            component.Amount = this.Amount.Clone() as ParameterInteger;
            return component;
        }
    }
}
