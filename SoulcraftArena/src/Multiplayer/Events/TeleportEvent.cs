namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Entities.Units;
    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Datatypes;

    /// <summary>
    ///     The teleport event.
    /// </summary>
    public class TeleportEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// The unit.
        /// </summary>
        private BaseUnit unit;

        /// <summary>
        /// The position.
        /// </summary>
        private Vector position;

        /// <summary>
        /// The direction.
        /// </summary>
        private Vector direction;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TeleportEvent"/> class.
        /// </summary>
        public TeleportEvent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TeleportEvent"/> class.
        /// </summary>
        /// <param name="setUnit">
        /// The set unit.
        /// </param>
        /// <param name="setPosition">
        /// The set position.
        /// </param>
        /// <param name="setDirection">
        /// The set direction.
        /// </param>
        public TeleportEvent(BaseUnit setUnit, Vector setPosition, Vector setDirection)
        {
            this.unit = setUnit;
            this.position = setPosition;
            this.direction = setDirection;

            if (this.unit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(this.unit);
                this.NetworkIdList.Add(this.unit.NetworkId);
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Clients and TV-mode servers apply the teleport; an unknown id is ignored.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client
                || MultiplayerSystem.Instance.EventManager.TvModeServer)
            {
                this.unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(this.NetworkIdList[0]);
                if (this.unit != null)
                {
                    this.unit.Teleport(this.position, true);
                    // Direction is set after Teleport, so the facing ends up as the one sent.
                    this.unit.Direction = this.direction;
                }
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
            // Position comes before direction. The write uses Save and the read uses
            // Vector.LoadProperty, so the two formats must stay compatible.
            base.WriteToStream(writer, mode);
            this.position.Save(writer);
            this.direction.Save(writer);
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
            this.position = Vector.LoadProperty(reader);
            this.direction = Vector.LoadProperty(reader);
        }
    }
}
