namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Entities.Units.Player;
    using Delta.Platforms.MonoDroid;
    using Session;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    ///     The player contribution event.
    /// </summary>
    public class PlayerContributionEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Gets or sets the player contribution data.
        /// </summary>
        public PlayerContributionData PlayerContributionData
        {
            get;
            set;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PlayerContributionEvent" /> class.
        /// </summary>
        public PlayerContributionEvent()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerContributionEvent"/> class.
        /// </summary>
        /// <param name="targetPlayer">
        /// The target player.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public PlayerContributionEvent(BasePlayer targetPlayer, PlayerContributionData data)
        {
            // The data may be null from the parameterless constructor; WriteToStream needs it set.
            this.PlayerContributionData = data;

            if (targetPlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(targetPlayer);

                this.NetworkIdList.Add(targetPlayer.NetworkId);
            }
        }

        /// <summary>
        ///     The execute.
        /// </summary>
        public override void Execute()
        {
            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(this.NetworkIdList[0]);

            if (player == null)
            {
                return;
            }

            // Only the receiver's own character stores the contribution data.
            if (MultiplayerSystem.Instance.OwnCharacter != player)
            {
                return;
            }

            player.LastContributionData = this.PlayerContributionData;

            // On a won match, the Setup.IsKorean path reports the current gold, the match gold and
            // a label such as "WinStreak=3".
            if (Setup.IsKorean && this.PlayerContributionData.MatchWon)
            {
                var gold = MultiplayerSystem.Instance.OwnCharacter.AccountGold;

                MonoDroidActivity.Current.GainGoldAvocadoSDK(
                    "WonGame",
                    "WinStreak=" + this.PlayerContributionData.WinStreak,
                    gold,
                    this.PlayerContributionData.MatchGold);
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
            base.WriteToStream(writer, mode);
            this.PlayerContributionData.WriteToStream(writer, mode);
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
            // A fresh instance is created only when none exists; otherwise the existing data is
            // overwritten in place.
            if (this.PlayerContributionData == null)
            {
                this.PlayerContributionData = new PlayerContributionData();
            }

            this.PlayerContributionData.ReadFromStream(reader, mode);
        }
    }
}
