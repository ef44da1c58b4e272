namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// The play sound event.
    /// </summary>
    public class PlaySoundEvent : BaseNetworkEvent
    {
        /// <summary>
        /// The sound name.
        /// </summary>
        private string soundName;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySoundEvent"/> class.
        /// </summary>
        public PlaySoundEvent()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySoundEvent"/> class.
        /// </summary>
        /// <param name="setSoundName">
        /// The set sound name.
        /// </param>
        public PlaySoundEvent(string setSoundName)
        {
            // The sound name must be non-null for WriteToStream.
            this.soundName = setSoundName;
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
            writer.Write(this.soundName);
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
            this.soundName = reader.ReadString();
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Clients and single player play the sound locally. Otherwise a new event with the
            // same name is queued for sending, so clients hear it.
            if (MultiplayerSystem.IsClientOrSingle)
            {
                Engine.Sound.Play(this.soundName);
                return;
            }

            MultiplayerSystem.Instance.EventManager.AddSendEvent(new PlaySoundEvent(this.soundName));
        }
    }
}
