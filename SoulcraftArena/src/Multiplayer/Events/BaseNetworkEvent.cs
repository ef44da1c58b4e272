using System;
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{

	/// <summary>
	/// Base class for events sent between the server and clients. Subclasses write and read their
	/// fields in the same order.
	/// </summary>
	public abstract class BaseNetworkEvent : INetworkData
	{
		public ClientData Client { get; set; }			//Set on Server, indicates which client send this event

		public ClientData TargetClient { get; set; }	//Set on Server, indicates which client should receive this event (mostly unused)

		/// <summary>
		/// Loading events are handled before the next preload event, because they place elements on
		/// the level.
		/// </summary>
		public bool IsLoadingEvent { get; protected set; } //Events marked by this flag will be handled before the upcoming preload event (for element that belong to the or has to be placed on the level)

		protected BaseNetworkEvent()
		{
			IsLoadingEvent = false;
		}

		/// <summary>
		/// Called before the event is sent via network
		/// </summary>
		public virtual void PreSendHook() { }

		/// <summary>
		/// Called after the event has been read from the stream
		/// </summary>
		public virtual void PostReceiveHook() { }

		/// <summary>
		/// Called after event has been received via network and should be executed
		/// </summary>
		public abstract void Execute();

		/// <summary>
		/// Writes the event data to the stream for sending via network
		/// </summary>
		public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode) { }

		public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode) { }
	}

	/// <summary>
	/// An event that refers to objects by network id. Subclasses depend on the position of each id
	/// in the list.
	/// </summary>
	public abstract class BaseNetworkWithIdEvent : BaseNetworkEvent
	{
		public List<int> NetworkIdList { get; protected set; }

		public BaseNetworkWithIdEvent()
		{
			NetworkIdList = new List<int>();
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			// The count is written in a compact form meant for values mostly below 255, and each
			// id in a form meant for values mostly below 16 bits.
			writer.WriteNumberMostlySmallerThan255(NetworkIdList.Count);

			for (int i = 0; i < NetworkIdList.Count; ++i)
			{
				writer.WriteNumberMostlySmallerThan16Bit(NetworkIdList[i]);
			}
		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			// The list is cleared first, so a reused instance does not keep ids from an earlier
			// read.
			NetworkIdList.Clear();
			var count = reader.ReadNumberMostlySmallerThan255();

			for (int i = 0; i < count; ++i)
			{
				var id = reader.ReadNumberMostlySmallerThan16Bit();
				NetworkIdList.Add(id);
			}
		}
	}


}
