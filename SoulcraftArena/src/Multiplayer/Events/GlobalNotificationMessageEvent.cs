namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Delta.UserInterface.I18n;
    using SoulcraftArenaServerDatatypes;
    using UI.Controls;

    /// <summary>
    /// The global notification message event.
    /// </summary>
    public class GlobalNotificationMessageEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// The message.
        /// </summary>
        private string message;

        /// <summary>
        /// The notification left material name.
        /// </summary>
        private string leftMaterialName;

        /// <summary>
        /// The notification right material name.
        /// </summary>
        private string rightMaterialName;

        /// <summary>
        /// The duration.
        /// </summary>
        private float duration;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalNotificationMessageEvent"/> class.
        /// </summary>
        public GlobalNotificationMessageEvent()
            : this(string.Empty, string.Empty, string.Empty, 5.0f)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalNotificationMessageEvent"/> class.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="leftMaterialName">
        /// The notification left material name.
        /// </param>
        /// <param name="rightMaterialName">
        /// The notification right material name.
        /// </param>
        /// <param name="duration">
        /// The duration of the notification.
        /// </param>
        public GlobalNotificationMessageEvent(string message, string leftMaterialName, string rightMaterialName, float duration)
        {
            // The message is a localization key; each client resolves it through Localization.Get.
            this.message = message;
            this.leftMaterialName = leftMaterialName;
            this.rightMaterialName = rightMaterialName;
            this.duration = duration;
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
            // BinaryWriter.Write(string) rejects null, so all three strings must be non-null; an
            // empty string means no material.
            writer.Write(this.message);
            writer.Write(this.leftMaterialName);
            writer.Write(this.rightMaterialName);
            writer.Write(this.duration);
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
            // The field order must match WriteToStream: message, left material, right material,
            // then duration.
            base.ReadFromStream(reader, mode);
            this.message = reader.ReadString();
            this.leftMaterialName = reader.ReadString();
            this.rightMaterialName = reader.ReadString();
            this.duration = reader.ReadSingle();
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            // Only clients and single player show the notification; on a server this does nothing.
            if (MultiplayerSystem.IsClientOrSingle)
            {
                Notification notification = new Notification(Localization.Get(this.message));
                notification.Duration = this.duration;
                // Material names are set only when non-empty, so an empty one keeps the
                // Notification's own default.
                if (!this.leftMaterialName.Equals(string.Empty))
                {
                    notification.LeftMaterialName = this.leftMaterialName;
                }

                if (!this.rightMaterialName.Equals(string.Empty))
                {
                    notification.RightMaterialName = this.rightMaterialName;
                }

                Program.RootScene.Notify(notification);
            }
        }
    }
}
