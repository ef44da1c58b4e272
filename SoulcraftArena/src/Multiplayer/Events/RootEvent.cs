namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Entities.Units;
    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Datatypes;

    /// <summary>
    /// The root event.
    /// </summary>
    public class RootEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// The unit.
        /// </summary>
        private BaseUnit unit;

        /// <summary>
        /// The duration.
        /// </summary>
        private float duration;

        /// <summary>
        /// The position.
        /// </summary>
        private Vector position;

        /// <summary>
        /// Initializes a new instance of the <see cref="RootEvent" /> class.
        /// </summary>
        public RootEvent()
            : this(null, 0, Vector.Zero)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootEvent"/> class.
        /// </summary>
        /// <param name="setUnit">
        /// The set unit.
        /// </param>
        /// <param name="setDuration">
        /// The set duration.
        /// </param>
        /// <param name="setPosition">
        /// The set position.
        /// </param>
        public RootEvent(BaseUnit setUnit, float setDuration, Vector setPosition)
        {
            // Only the duration, position and unit id are sent; the unit is looked up again on the
            // receiver.
            this.unit = setUnit;
            this.duration = setDuration;
            this.position = setPosition;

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
            // server already sent this event
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            {
                return;
            }

            this.unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(this.NetworkIdList[0]);
            if (this.unit != null)
            {
                // The unit is first snapped to the server's position, and then the root buff holds
                // it there.
                this.unit.Teleport(this.position, true);

                var duration = this.duration;

                // The buff is marked as coming from the server and uses the server's duration,
                // with a modifier of 0.
                var powerUp = new AttributeModifiers.RootBuff()
                {
                    IsBuffFromServer = true,
                    Duration = duration,
                    Modifier = 0f
                };

                powerUp.Activate(this.unit);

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
            // The duration is written before the position; ReadFromStream must match this order.
            base.WriteToStream(writer, mode);
            writer.Write(this.duration);
            this.position.Save(writer);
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
            this.duration = reader.ReadSingle();
            this.position.Load(reader);
        }
    }
}
