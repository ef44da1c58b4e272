namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Entities.Units.Player;
    using Medals;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    ///     The matchmaking skill event.
    /// </summary>
    public class MatchmakingSkillEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Gets or sets the percent to next medal.
        /// </summary>
        public byte PercentToNextMedal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last percent to next mdal.
        /// </summary>
        public byte LastPercentToNextMedal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last medal.
        /// </summary>
        public MedalCategory LastMedal
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the medal.
        /// </summary>
        public MedalCategory Medal
        {
            get;
            set;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MatchmakingSkillEvent"/> class.
        /// </summary>
        public MatchmakingSkillEvent()
            : this(null, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MatchmakingSkillEvent"/> class.
        /// </summary>
        /// <param name="targetPlayer">
        /// The target player.
        /// </param>
        /// <param name="lastPercentToNextMedal">
        /// The last percent to next medal.
        /// </param>
        /// <param name="percentToNextMedal">
        /// The percent to next medal.
        /// </param>
        public MatchmakingSkillEvent(BasePlayer targetPlayer, int lastPercentToNextMedal, int percentToNextMedal)
        {
            // With a null target the id list stays empty and every value stays zero until
            // ReadFromStream fills them.
            if (targetPlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(targetPlayer);

                this.NetworkIdList.Add(targetPlayer.NetworkId);

                // The casts keep only the low byte, so percents must stay within 0 to 255; for
                // example, 300 would arrive as 44.
                this.LastPercentToNextMedal = (byte)lastPercentToNextMedal;
                this.PercentToNextMedal = (byte)percentToNextMedal;
                this.LastMedal = targetPlayer.LastMedal;
                this.Medal = targetPlayer.Medal;
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Only the receiver's own character takes the values; events about other players are
            // dropped.
            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(this.NetworkIdList[0]);

            if (player == null || MultiplayerSystem.Instance.OwnCharacter != player)
            {
                return;
            }

            player.LastPercentToNextMedal = this.LastPercentToNextMedal;
            player.PercentToNextMedal = this.PercentToNextMedal;
            player.LastMedal = this.LastMedal;
            player.Medal = this.Medal;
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
            // Four bytes follow the base data: last percent, percent, last medal, medal.
            // ReadFromStream must read them in this order, and medal values must fit in a byte.
            base.WriteToStream(writer, mode);

            writer.Write(this.LastPercentToNextMedal);
            writer.Write(this.PercentToNextMedal);
            writer.Write((byte)this.LastMedal);
            writer.Write((byte)this.Medal);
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

            this.LastPercentToNextMedal = reader.ReadByte();
            this.PercentToNextMedal = reader.ReadByte();
            this.LastMedal = (MedalCategory)reader.ReadByte();
            this.Medal = (MedalCategory)reader.ReadByte();
        }
    }
}
