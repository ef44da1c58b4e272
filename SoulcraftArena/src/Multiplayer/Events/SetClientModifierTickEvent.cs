/*
 * Carries a client's target position and facing angle to the server, compressed on the stream. On
 * the server the sending connection selects the player, the data is applied to that player's
 * active unit, and the angle becomes the unit's ClientDirection.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;
    using System.IO;
    using Delta.Utilities.Datatypes;

    /// <summary>
    /// Event, which causes the server to change the client modifier target position.
    /// </summary>
    public class SetClientModifierTickEvent : BaseNetworkWithIdEvent
    {
        public Vector TargetPosition { get; set; }

        public float Orientation { get; set; }

        public SetClientModifierTickEvent() : this(Vector.Zero, 0)
        {

        }

        public SetClientModifierTickEvent(Vector targetPosition, float orientation)
        {
            this.TargetPosition = targetPosition;
            this.Orientation = orientation;
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            // Only the server applies the data.
            if (!MultiplayerSystem.IsServer)
            {
                return;
            }

            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(this.Client);

            if (player != null)
            {
                // The data goes to ActivePlayerUnit, which may differ from the player found for
                // the connection.
                player = player.ActivePlayerUnit;
                // Marks that this unit now holds values sent by the client.
                player.ReceivedRemoteData = true;
                player.RemoteTargetPosition = this.TargetPosition;
                // Builds a rotation from the negated orientation; the negated Up vector of that
                // rotation becomes the facing direction.
                Matrix matrix = Matrix.CreateRotationZYX(0, 0, -this.Orientation);
                player.ClientDirection = -matrix.Up;
            }
        }

        /// <summary>
        /// Writes to stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            CompressionHelper.WriteCompressedPosition(writer, this.TargetPosition);
            CompressionHelper.WriteCompressedOrientation(writer, this.Orientation);
        }

        /// <summary>
        /// Reads from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            // The second argument is the current TargetPosition's Z, which is 0 for an event made
            // by the parameterless constructor.
            this.TargetPosition = CompressionHelper.ReadCompressedPosition(reader, this.TargetPosition.Z);
            this.Orientation = CompressionHelper.ReadCompressedOrientation(reader);
        }
    }
}
