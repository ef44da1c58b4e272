/*
 * Lets a client ask the server which object a network id belongs to. On the server, the sending
 * connection's player is found and the id is looked up in the ObjectManager. A log line records
 * the question and the answer. A NetworkIdIsEvent then goes back through the EventManager with the
 * object's ToString text, or an empty name when no object has that id.
 */
using Delta.Utilities.Helpers;

using SoulcraftArena.Entities.Units.Player;

using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// Event used for asking who owns a special networkId (object creation)
    /// </summary>
    public class WhoisNetworkIdEvent : BaseNetworkEvent
    {
        /// <summary>
        /// The id being asked about; -1 is the value from the parameterless constructor until
        /// ReadFromStream replaces it.
        /// </summary>
        private int networkId;

        /// <summary>
        /// Event used for asking who owns a special networkId (object creation)
        /// </summary>
        public WhoisNetworkIdEvent()
            : this(-1)
        {
        }

        /// <summary>
        /// Event used for asking who owns a special networkId (object creation)
        /// </summary>
        public WhoisNetworkIdEvent(int networkId)
        {
            this.networkId = networkId;
        }

        public override void Execute()
        {
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
            {
                return;
            }

            // A request from a connection with no player is dropped without any reply.
            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(Client);
            if (player == null)
            {
                return;
            }

            INetworkObject networkObject = MultiplayerSystem.Instance.ObjectManager.Get<INetworkObject>(networkId);
            if (networkObject == null)
            {                
                // The reply still goes out with an empty name, so the asker gets an answer for
                // this id either way.
                Log.Info(LogCategory.CustomEvent, 6, "Player '" + player.Name + "' asked what object with networkId '" + networkId.ToString() + "' is\nCould not find object, it may has been deleted before.");
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new NetworkIdIsEvent("", networkId));
                return;
            }

            Log.Info(LogCategory.CustomEvent, 6, "Player '" + player.Name + "' asked what object with networkId '" + networkId.ToString() + "' is\nThe name of the object is '" + networkObject.ToString() + "'");
            // The object's ToString text serves as its name in both the log line and the reply.
            MultiplayerSystem.Instance.EventManager.AddSendEvent(new NetworkIdIsEvent(networkObject.ToString(), networkId));           
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The id is written as a 32-bit int and read back with ReadInt32.
            writer.Write(networkId);
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            networkId = reader.ReadInt32();
        }
    }
}
