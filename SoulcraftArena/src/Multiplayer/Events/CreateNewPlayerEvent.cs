/*
 * Announces a new player to clients. The server-side constructor registers the player, and its
 * alternative player when there is one, with the object manager and records their network ids. The
 * stream carries both player objects in full, and the client then adds the player to the scene and
 * level. The number of recorded ids also marks whether an alternative player follows in the
 * stream, so writer and reader must agree on it.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;
    using System.IO;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Datatypes;
    using Delta.Graphics.Input.Touch;

    /// <summary>
    /// Event, which causes the client to add a new player.
    /// </summary>
    public class CreateNewPlayerEvent : BaseNetworkWithIdEvent
    {
        private BasePlayer newPlayer;

        /// <summary>
        /// Parameterless form used for receiving; a null player registers nothing and leaves the id
        /// list empty.
        /// </summary>
        public CreateNewPlayerEvent() : this(null)
        {

        }

        public CreateNewPlayerEvent(BasePlayer setNewPlayer)
        {
            this.newPlayer = setNewPlayer;

            if (this.newPlayer == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(this.newPlayer);
            // Index 0 is always the main player; index 1, when present, is the alternative player.
            this.NetworkIdList.Add(this.newPlayer.NetworkId);

            if (this.newPlayer.AlternativePlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(this.newPlayer.AlternativePlayer);
                this.NetworkIdList.Add(this.newPlayer.AlternativePlayer.NetworkId);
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

            ObjectHelper.WriteToStream(writer, ReadWriteMode.Fully, this.newPlayer);

            if (this.newPlayer.AlternativePlayer != null)
            {
                ObjectHelper.WriteToStream(writer, ReadWriteMode.Fully, this.newPlayer.AlternativePlayer);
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

            this.newPlayer = ObjectHelper.ReadFromStream<BasePlayer>(reader, ReadWriteMode.Fully);

            // Two or more ids mean the sender also wrote the alternative player, mirroring the
            // null check in WriteToStream; this relies on the id list being filled by the base
            // read above.
            if (this.NetworkIdList.Count > 1)
            {
                this.newPlayer.AlternativePlayer = ObjectHelper.ReadFromStream<BasePlayer>(reader, ReadWriteMode.Fully);
            }
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(this.NetworkIdList[0]);

            // Skipping a player already in the list keeps a repeated event from adding it to the
            // scene and level twice.
            if (player == null || Program.RootScene.Players.Contains(player))
            {
                return;
            }

            Program.RootScene.Players.Add(player);
            Program.RootScene.Level.Add(player);
            player.ParentLevel = Program.RootScene.Level;
            // New players start hidden.
            player.IsVisible = false;

            if (this.NetworkIdList.Count > 1)
            {
                player.AlternativePlayer = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(this.NetworkIdList[1]);
                // The alternative player joins the level but not the Players list.
                Program.RootScene.Level.Add(player.AlternativePlayer);
            }
        }
    }
}
