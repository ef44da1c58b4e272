/*
 * Sends a talk notification made of an icon, a message key, a text color and a priority flag,
 * which clients and single-player sessions show in the player HUD when a game scene is active.
 */
using System.IO;
using Delta.UserInterface.I18n;
using Delta.Utilities.Datatypes;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	/// <summary>
	/// No ids are ever added, so the base payload is just a zero count.
	/// </summary>
	public class NotificationMessageEvent : BaseNetworkWithIdEvent
	{
		private string icon;
		private string message;
		private Color textColor;
		private bool messagePrioritized;

		public NotificationMessageEvent() : this("", "", Color.White, false) { }

		public NotificationMessageEvent(string setIcon, string setMessage, Color setTextColor, bool messagePrioritized)
		{
			icon = setIcon;
			message = setMessage;
			textColor = setTextColor;
			this.messagePrioritized = messagePrioritized;
		}

		/// <summary>
		/// Fields follow the id list in a fixed order that ReadFromStream repeats: icon, message,
		/// color, priority.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			writer.Write(icon);
			writer.Write(message);
			textColor.Save(writer);
			writer.Write(messagePrioritized);

		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			icon = reader.ReadString();
			message = reader.ReadString();
			textColor.Load(reader);
			messagePrioritized = reader.ReadBoolean();
		}

		public override void Execute()
		{
			// The message is sent as a key and is turned into text only here, through
			// Localization.Get.
			if (MultiplayerSystem.IsClientOrSingle)
			{
				//ugly, but ok
				if (Program.OverrideScene is GameScene)
				{
					(Program.OverrideScene as GameScene).PlayerHud.ActivateTalk("", icon, Localization.Get(message), textColor, messagePrioritized);
				}
			}
		}
	}
}
