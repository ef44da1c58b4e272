/*
 * Tells a client's loading scene to continue preloading with a given number of preload events.
 * Both constructors flag the event as a loading event, and the count travels as a four-byte
 * integer after the base payload.
 */
using System.IO;
using Delta.UserInterface.I18n;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.UI.Scenes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class ContinuePreloadLevelEvent : BaseNetworkEvent
	{

		public int NumberOfPreloadEvents;

		/// <summary>
		/// Defaults the count to -1 until ReadFromStream overwrites it.
		/// </summary>
		public ContinuePreloadLevelEvent() : this(-1) { }

		public ContinuePreloadLevelEvent(int setEventCount)
		{
			IsLoadingEvent = true;
			NumberOfPreloadEvents = setEventCount;
		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			NumberOfPreloadEvents = reader.ReadInt32();
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			writer.Write(NumberOfPreloadEvents);
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				var loadingScreen = Program.OverrideScene as LoadingScene;
				if (loadingScreen != null)
				{
					loadingScreen.ContinuePreloading(NumberOfPreloadEvents);
				}
				else
				{
					// Without a loading scene as override scene, the count is dropped and only a
					// warning is logged.
					Delta.Utilities.Helpers.Log.Warning("Loading scene not found, could not execute ContinuePreloadLevelEvent");
				}
			}

		}
	}
}
