namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArenaServerDatatypes;
    using System.Globalization;
    using System.IO;

    /// <summary>An effect that is manageable within the par-file (component list).</summary>
    public class ManageableEffectComponent : NativeEffectComponent
    {
        private const string IsManagedProperty = "IsManaged";

        /// <summary>Initializes a new instance of the <see cref="ManageableEffectComponent" /> class.</summary>
        public ManageableEffectComponent()
        {
            // New instances are managed by default. Loading from XML overwrites this value.
            this.IsManaged = true;
        }

        /// <summary>Saves the object to the specified XML structure.</summary>
        /// <param name="parentNode">The parent XML node.</param>
        /// <param name="info">The info.</param>
        /// <returns>The new XML structure.</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            node.AddAttribute(IsManagedProperty, this.IsManaged.ToString());
            return node;
        }

        /// <summary>Loads the object from the specified XML structure.</summary>
        /// <param name="node">The parent XML node.</param>
        /// <param name="info">The info.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
            // bool.Parse throws if the attribute is missing or is not "True" or "False". Saved
            // data always writes bool.ToString, so it round-trips.
            this.IsManaged = bool.Parse(node.GetAttribute(IsManagedProperty, false));
        }

        /// <summary>Writes to a stream (for client-server synchronization).</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The read-write mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                // IsManaged is synced only in Full mode and is written after the base fields.
                writer.Write(this.IsManaged);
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
                this.IsManaged = reader.ReadBoolean();
            }
        }
    }
}
