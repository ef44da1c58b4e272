namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Projectiles;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArenaServerDatatypes;
    using System.IO;

    /// <summary>This component kills a short-term projectile.</summary>
    /// <remarks>It searches for the projectile using the specified key (see short-term memory) and then it tries to kill the projectile by calling the OnHit() method.<para/>Note: When the wrong key is specified then the projectile might NEVER die!</remarks>
    public class KillShortTermProjectileComponent : BaseComponent
    {
        private const string KeyProperty = "Key";

        /// <summary>Gets or sets the key.</summary>
        /// <remarks>The key must be one of the short-term memory keys.</remarks>
        /// <value>The key.</value>
        public ParameterString Key { get; set; }

        /// <summary>Initializes a new instance of the <see cref="KillShortTermProjectileComponent" /> class.</summary>
        public KillShortTermProjectileComponent()
        {
            this.Key = new ParameterString();
        }

        /// <summary>Activates this instance.</summary>
        public override void Activate()
        {
            // Without a caster there is no short-term memory to search, so nothing is killed.
            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (caster == null)
            {
                return;
            }

            // get projectile
            BaseProjectile projectile = caster.SkillSystem.ShortTermMemory.ReflectFirstObject<BaseProjectile>(ParameterString.GetValue(this.Key, this.ComponentProperties, string.Empty));
            if (projectile != null)
            {
                // kill projectile
                if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server || MultiplayerSystem.Instance.Mode == MultiplayerMode.Single)
                {
                    // OnHit is called with no hit unit and 0 to end the projectile through its
                    // normal hit path.
                    projectile.OnHit(null, 0);
                }
            }
        }

        /// <summary>Ticks this instance.</summary>
        /// <remarks>This method is used for continuous effects.</remarks>
        public override void Tick()
        {
            // not in use
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            // The attribute name must match the one read in LoadFromXml.
            node.AddAttribute(KeyProperty, this.Key.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            this.Key = ParameterString.Parse(node.GetAttribute(KeyProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The key is synced only in Full mode, matching ReadFromStream.
            if (mode == ReadWriteMode.Full)
            {
                this.Key.WriteToStream(writer, mode);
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
                this.Key.ReadFromStream(reader, mode);
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>The clone.</returns>
        public override BaseComponent Clone()
        {
            KillShortTermProjectileComponent component = base.Clone() as KillShortTermProjectileComponent;
            component.Key = this.Key.Clone() as ParameterString;
            return component;
        }
    }
}
