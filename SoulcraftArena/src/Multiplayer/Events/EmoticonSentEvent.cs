namespace SoulcraftArena.Multiplayer.Events
{
    using Delta.Utilities.Helpers.Networking;
    using SoulcraftArena;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.UI.Controls;
    using SoulcraftArena.UI.Scenes;
    using SoulcraftArenaServerDatatypes;
    using System.IO;

    /// <summary>
    /// Event, which distributes an emoticon chat message.
    /// </summary>
    public class EmoticonSentEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Emoticon index; the value 11 is the only one that carries a text message.
        /// </summary>
        private int index;

        private string message;

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        /// <value>
        /// The channel.
        /// </value>
        public ChatChannel Channel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmoticonSentEvent" /> class.
        /// </summary>
        public EmoticonSentEvent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmoticonSentEvent" /> class.
        /// </summary>
        /// <param name="setPlayer">The Player.</param>
        /// <param name="setIndex">The index.</param>
        /// <param name="channel">The channel.</param>
        public EmoticonSentEvent(BasePlayer setPlayer, int setIndex, ChatChannel channel)
        {
            index = setIndex;
            Channel = channel;

            if (setPlayer == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(setPlayer);
            NetworkIdList.Add(setPlayer.NetworkId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmoticonSentEvent"/> class.
        /// </summary>
        /// <param name="setPlayer">The set player.</param>
        /// <param name="setIndex">Index of the set.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="setMessage">The set message.</param>
        public EmoticonSentEvent(BasePlayer setPlayer, int setIndex, ChatChannel channel, string setMessage) : this(setPlayer, setIndex, channel)
        {
            // The message is sent only when the index is 11, otherwise it is dropped on the way.
            message = setMessage;
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            // server just distributes the event, in the name of the client that sent it
            if (MultiplayerSystem.IsServer)
            {
                BasePlayer sender = MultiplayerSystem.Instance.GetPlayer(this.Client);

                if (sender == null)
                {
                    return;
                }

                // The player id sent by the client is only a claim and may be missing or unknown.
                BasePlayer claimedPlayer = NetworkIdList.Count > 0
                    ? MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0])
                    : null;

                // If the claimed player is neither the sender nor the sender's alternative player,
                // the id is replaced with the sender's own.
                if (claimedPlayer == null || (claimedPlayer != sender && claimedPlayer != sender.AlternativePlayer))
                {
                    MultiplayerSystem.Instance.ObjectManager.Register(sender);
                    NetworkIdList.Clear();
                    NetworkIdList.Add(sender.NetworkId);
                }

                // The server sends the same event on instead of showing it.
                MultiplayerSystem.Instance.EventManager.AddSendEvent(this);

                return;
            }

            // On the client the first id is expected to be present; player may still be null if it
            // does not resolve.
            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

            GameScene gameScene = Program.OverrideScene as GameScene;

            if (gameScene == null)
            {
                return;
            }

            // Channels that have no case here are not shown.
            switch (Channel)
            {
                case ChatChannel.Debriefing:
                    gameScene.ShowDebriefingChatMessage(player, index, message);
                    break;
                case ChatChannel.Global:
                case ChatChannel.Team:
                    gameScene.ShowStandardChatMessage(player, index, message, Channel == ChatChannel.Team);
                    break;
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

            writer.Write(index);
            // The channel is written as one byte to match its byte-backed enum.
            var channelIndex = (byte)Channel;
            writer.Write(channelIndex);

            // This condition must match ReadFromStream, or the reader's position gets out of step.
            if (index == 11)
            {
                writer.Write(message);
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

            index = reader.ReadInt32();
            Channel = (ChatChannel)reader.ReadByte();

            if (index == 11)
            {
                message = reader.ReadString();
            }
        }

        /// <summary>
        /// Values travel as bytes, so reordering members changes what is on the wire.
        /// </summary>
        public enum ChatChannel : byte
        {
            Global,
            Team,
            Debriefing
        }
    }
}
