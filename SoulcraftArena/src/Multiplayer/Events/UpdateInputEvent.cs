/*
 * Sends a client's controller input to the server in compressed form. The server finds the player
 * tied to the sending client. It applies the input only if that client owns the player. For an
 * alternative player, ownership is checked through the alternative's owner id.
 */
using System.IO;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    ///     Event for updating player input states on the remote side.
    /// </summary>
    public class UpdateInputEvent : BaseNetworkEvent
    {
        private ControllerData movementData;

        public UpdateInputEvent()
            : this(ControllerData.Zero)
        {
        }

        public UpdateInputEvent(ControllerData movementData)
        {
            this.movementData = movementData;
        }

        public override void Execute()
        {
            // Input is accepted only on the server.
            if (!MultiplayerSystem.IsServer)
                return;

            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(Client);

            if (player != null)
            {
                // Because the owner is looked up through AlternativePlayer for alternatives, a
                // client steers such a player only if it owns the linked player.
                ClientData playerClient = MultiplayerSystem.Instance.GetClient(player.IsAlternativePlayer ? player.AlternativePlayer.NetworkOwnerId : player.NetworkOwnerId);
                if (playerClient == Client)
                {
                    // Fresh input resets the player's idle time to zero.
                    player.ServerIdleTime = 0f;
                    player.RemoteControllerData = movementData;
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The same helper pair compresses the data here and decompresses it in ReadFromStream,
            // so the two must stay matched.
            CompressionHelper.WriteCompressedControllerData(writer, movementData);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            movementData = CompressionHelper.ReadCompressedControllerData(reader);
        }
    }
}
