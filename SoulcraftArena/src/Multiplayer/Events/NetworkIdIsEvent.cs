namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Delta.Utilities.Helpers;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// The network id is event.
    /// </summary>
    public class NetworkIdIsEvent : BaseNetworkEvent
    {
        /// <summary>
        /// The type name.
        /// </summary>
        private string typeName;

        /// <summary>
        /// The network id.
        /// </summary>
        private int networkId;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkIdIsEvent"/> class.
        /// </summary>
        public NetworkIdIsEvent() : this(string.Empty, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkIdIsEvent"/> class.
        /// </summary>
        /// <param name="typeName">
        /// The type name.
        /// </param>
        /// <param name="networkId">
        /// The network id.
        /// </param>
        public NetworkIdIsEvent(string typeName, int networkId)
        {
            // An empty type name means the server has no object with this id; -1 is the id used by
            // the parameterless constructor.
            this.typeName = typeName;
            this.networkId = networkId;
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // This is the answer to a who-is query, so only a client logs it; other modes ignore
            // it.
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            {
                return;
            }

            if (this.typeName == string.Empty)
            {
                Log.Info(
                    LogCategory.CategoryDefault,
                    LogPriority.PriorityLow,
                    "Responce to whois event: Server dont know a object with networkId '" + this.networkId + "'");
            }
            else
            {
                Log.Info(
                    LogCategory.CategoryDefault,
                    LogPriority.PriorityLow,
                    "Responce to whois event: Typename for object with networkId '" + this.networkId + "' is '"
                    + this.typeName + "'");
            }
        }

        /// <summary>
        /// The write to stream.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The id travels as a plain int field, since this event does not derive from the
            // id-list base. The string must be non-null for BinaryWriter, which is why an unknown
            // object is sent with an empty name.
            base.WriteToStream(writer, mode);
            writer.Write(this.typeName);
            writer.Write(this.networkId);
        }

        /// <summary>
        /// The read from stream.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.typeName = reader.ReadString();
            this.networkId = reader.ReadInt32();
        }
    }
}
