/*
 * Tells a client that its protocol version does not match the server's. It carries the server
 * version as a single int after the base data. On a client with a root scene, it shows a localized
 * message box with the local and server versions.
 */
using System.IO;
using Delta.UserInterface.I18n;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class WrongVersionEvent : BaseNetworkEvent
    {
        private int serverVersion;

        /// <summary>
        /// Only this parameterless path, used when deserializing, marks the event as a loading
        /// event; the constructor that takes a version does not.
        /// </summary>
        public WrongVersionEvent()
            : this(0)
        {
            IsLoadingEvent = true;
        }

        public WrongVersionEvent(int serverVersion)
        {
            this.serverVersion = serverVersion;
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient && Program.RootScene != null)
            {
                Program.RootScene.ShowMessageBox(
                    Localization.Get("messageheader_wrongversion"),
                    Localization.Get("messagetext_wrongversion", SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion.ToString(), serverVersion.ToString()),
                    MessageBoxPopup.MessageButton.OK);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write(serverVersion);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            serverVersion = reader.ReadInt32();
        }
    }
}
