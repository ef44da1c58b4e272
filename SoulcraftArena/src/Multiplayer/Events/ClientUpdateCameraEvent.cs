namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;
    using System.IO;
    using Delta.Utilities.Datatypes;

    /// <summary>
    /// Event, which causes the server to update the client camera position.
    /// </summary>
    public class ClientUpdateCameraEvent : BaseNetworkEvent
    {
        /// <summary>
        /// Only the server uses this value; it is read with a fallback height of 15.
        /// </summary>
        private Vector cameraPosition;

        public ClientUpdateCameraEvent()
        {

        }

        public ClientUpdateCameraEvent(Vector setCameraPosition)
        {
            this.cameraPosition = setCameraPosition;
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            // Only the server stores client camera positions.
            if (!MultiplayerSystem.IsServer)
            {
                return;
            }

            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(this.Client);

            if (player != null)
            {
                player.ClientCameraPosition = this.cameraPosition;
            }
        }

        /// <summary>
        /// Reads from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            // The 15 passed here must stay in step with how WriteCompressedPosition encodes the
            // position.
            this.cameraPosition = CompressionHelper.ReadCompressedPosition(reader, 15f);
        }

        /// <summary>
        /// Writes to stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            CompressionHelper.WriteCompressedPosition(writer, this.cameraPosition);
        }
    }
}
