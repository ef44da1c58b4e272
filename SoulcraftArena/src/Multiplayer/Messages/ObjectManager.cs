using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArenaServerDatatypes;
using Delta.Utilities.Compression;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Entities;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
namespace SoulcraftArena.Multiplayer.Messages
{
	/// <summary>
	/// Handles network updates for objects implementing the INetworkObject interface.
	/// </summary>
	public class ObjectManager : BaseManager
	{
		/// <summary>
		/// A map containing all objects which can be referenced by an id.
		/// </summary>
		private Dictionary<int, INetworkObject> networkObjectMap;
		/// <summary>
		/// A list for storing the incoming data until they can be processed.
		/// </summary>
		private List<byte[]> storedUpdateList;
		/// <summary>
		/// The next id which will be assigned to an object which is registered without any.
		/// </summary>
		private int nextNetworkId;
		/// <summary>
		/// A dictionary for storing the objects which should be send to the clients on the next package.
		/// </summary>
		private Dictionary<ClientData, List<INetworkObject>> sendCreateForClientList;
		/// <summary>
		/// A list containing all BaseEntities with ClientAddToLevel which should be added to the map.
		/// When a new client is connecting, these objects are added using AddLevelEntitesEvent.
		/// </summary>
		private List<BaseEntity> levelObjects;
		/// <summary>
		/// A dictionary containing all events which should be send to the clients on the next package.
		/// </summary>
		private Dictionary<ClientData, List<BaseNetworkEvent>> addEventList;
		/// <summary>
		/// List holding all references which are waiting until an object is send to the client.
		/// </summary>
		private List<AssignReferenceContainer<INetworkObject>> assignReferenceList;
		/// <summary>
		/// List holding all lists of references which are waiting until all objects are send to the client.
		/// </summary>
		private List<AssignReferenceListContainer<INetworkObject>> assignReferenceListList;
		/// <summary>
		/// A count of how many update are queued for processing.
		/// </summary>
		public int StoredUpdateCount
		{
			get
			{
				return storedUpdateList.Count;
			}
		}
		/// <summary>
		/// If the client is buffering this is set to true when max buffering size has been reached.
		/// </summary>
		public override bool BufferFull
		{
			get
			{
				return storedUpdateList.Count >= MultiplayerSystem.Instance.CurrentBufferSize;
			}
		}
		/// <summary>
		/// Initializes a new instance of the ObjectManager class.
		/// </summary>
		public ObjectManager()
		{
			nextNetworkId = 0;
			networkObjectMap = new Dictionary<int, INetworkObject>();
			storedUpdateList = new List<byte[]>();

			sendCreateForClientList = new Dictionary<ClientData, List<INetworkObject>>();
			levelObjects = new List<BaseEntity>();
			addEventList = new Dictionary<ClientData, List<BaseNetworkEvent>>();

			assignReferenceList = new List<AssignReferenceContainer<INetworkObject>>();
			assignReferenceListList = new List<AssignReferenceListContainer<INetworkObject>>();
		}

		/// <summary>
		/// Registers a INetworkObject so it can be updated by the ObjectManager.
		/// </summary>
		/// <param name="networkObject">
		/// <see cref="INetworkObject">Object</see> which should be updated.
		/// </param>
		public void Register(INetworkObject networkObject)
		{
			lock (networkObjectMap)
			{
				if (networkObject.NetworkId < 0)
				{
					networkObject.NetworkId = nextNetworkId++;
				}
				if (false == networkObjectMap.ContainsKey(networkObject.NetworkId))
				{
					networkObjectMap.Add(networkObject.NetworkId, networkObject);
				}
			}
		}

		/// <summary>
		/// Returns a previously registered INetworkObject, used for updating or until an object is registered.
		/// </summary>
		/// <param name="networkId">
		/// An int which references a INetworkObject.
		/// </param>
		/// <returns>
		/// Returns the object if the id was found or null if not.
		/// </returns>
		public T Get<T>(int networkId)
		{
			INetworkObject networkObject = null;
			if (networkObjectMap.TryGetValue(networkId, out networkObject))
			{
				if (networkObject is T)
				{
					return (T)networkObject;
				}
				else
				{
					Log.Warning(LogCategory.Multiplayer, 3, "Could not cast " + networkObject.GetType() + " to " + typeof(T));
				}
			}
			return default(T);
		}

		/// <summary>
		/// Used by the MessageReceiver to store an incoming update of BinaryReader until it can be processed in the game thread.
		/// </summary>
		public void StoreUpdateObjects(BinaryReader data)
		{
			byte[] dataBytes = SimpleCompression.DeCompress(data.ReadBytes((int)data.BaseStream.Length));
			lock (storedUpdateList)
			{
				storedUpdateList.Add(dataBytes);
			}
		}

		/// <summary>
		/// Processes a previously stored byte[] for update message.
		/// </summary>
		private void ProcessDataBytes(byte[] dataBytes)
		{
			MemoryStream updateStream = new MemoryStream(dataBytes);
			BinaryReader updateStreamReader = new BinaryReader(updateStream);

			int count = StreamHelper.ReadNumberMostlySmallerThan255(updateStreamReader);
			for (int i = 0; i < count; ++i)
			{
				var chunkLength = StreamHelper.ReadNumberMostlySmallerThan255(updateStreamReader);
				if (chunkLength < 0 || chunkLength > updateStream.Length - updateStream.Position)
				{
					throw new InvalidDataException("Invalid chunk length: " + chunkLength);
				}
				using (var chunkStream = new MemoryStream(updateStreamReader.ReadBytes(chunkLength)))
				{
					var chunkReader = new BinaryReader(chunkStream);
					int networkId = StreamHelper.ReadNumberMostlySmallerThan16Bit(chunkReader);
					switch ((UpdateMode)chunkReader.ReadByte())
					{
						case UpdateMode.Update:
							UpdateObject(networkId, chunkReader, ReadWriteMode.Send, dataBytes);
							break;
						case UpdateMode.Init:
							UpdateObject(networkId, chunkReader, ReadWriteMode.Initialize, dataBytes);
							break;
						case UpdateMode.Create:
							CreateObject(chunkReader);
							break;
						case UpdateMode.Remove:
							RemoveObject(networkId);
							break;
					}
				}
			}

			updateStream.Close();
		}

		/// <summary>
		/// Processes all stored update messages in the game thread.
		/// </summary>
		public override void Process()
		{
			//if set to buffering on client, wait until buffer is filled
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && MultiplayerSystem.Instance.UseClientBuffering)
			{
				if (MultiplayerSystem.Instance.WaitForBufferFill && storedUpdateList.Count < MultiplayerSystem.Instance.CurrentBufferSize)
				{
					return;
				}
				if (storedUpdateList.Count <= 0)
				{
					return;
				}
			}

			if (storedUpdateList.Count <= 0)
			{
				return;
			}

			lock (storedUpdateList)
			{
				if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server || !MultiplayerSystem.Instance.UseClientBuffering)
				{
					//read all stored updates on the server
					//or when no client buffering
					try
					{
						foreach (var updateBytes in storedUpdateList)
						{
							ProcessDataBytes(updateBytes);
						}
					}
					finally
					{
						storedUpdateList.Clear();
					}
				}
				else
				{
					//only read one update per game thread cycle if client
					byte[] updateBytes = storedUpdateList[0];
					storedUpdateList.RemoveAt(0);
					ProcessDataBytes(updateBytes);
				}
			}

			lock (assignReferenceList)
			{
				foreach (var assignContainer in assignReferenceList)
				{
					assignContainer.Execute();
				}

				assignReferenceList.Clear();
			}

			lock (assignReferenceListList)
			{
				foreach (var assignContainer in assignReferenceListList)
				{
					assignContainer.Execute();
				}

				assignReferenceListList.Clear();
			}
		}

		/// <summary>
		/// Reads the update message from data and updates the matching object.
		/// </summary>
		private void UpdateObject(int networkId, BinaryReader reader, ReadWriteMode mode, byte[] dataBytes)
		{
			INetworkObject networkObject = null;
			if (networkObjectMap.TryGetValue(networkId, out networkObject))
			{
				networkObject.ReadFromStream(reader, mode);
			}
		}

		/// <summary>
		/// Reads the create message from data and creates the matching object.
		/// </summary>
		private void CreateObject(BinaryReader reader)
		{
			ObjectHelper.ReadFromStream<INetworkObject>(reader, ReadWriteMode.Initialize);
		}

		/// <summary>
		/// Removes a previously registered INetworkObject.
		/// </summary>
		/// <param name="networkId">
		/// An int referencing the INetworkObject to remove.
		/// <see cref="INetworkObject">Object</see> which should be updated.
		/// </param>
		public void RemoveObject(int networkId)
		{
			lock (networkObjectMap)
			{
				INetworkObject networkObject = null;
				if (networkObjectMap.TryGetValue(networkId, out networkObject))
				{
					networkObject.NetworkId = -1;
					networkObjectMap.Remove(networkId);
				}
				else
				{
					Log.Warning(LogCategory.Multiplayer, 2, "RemoveObject: Unknown networkId: " + networkId);
				}
			}
		}

		/// <summary>
		/// Sends create and update messages to client or server.
		/// </summary>
		public override void Send()
		{
			if (MultiplayerSystem.IsServer)
			{
				//handle create messages on server
				lock (sendCreateForClientList)
				{
					if (sendCreateForClientList.Count > 0)
					{
						var removeList = new List<ClientData>();
						foreach (var client in sendCreateForClientList.Keys)
						{
							var player = MultiplayerSystem.Instance.GetPlayer(client);
							if (player != null && player.JoinState == PlayerJoinState.ReadyToLoad)
							{
								//send create message to client
								MultiplayerSystem.Instance.SendCreateObjects<INetworkObject>(client, sendCreateForClientList[client]);
								//mark key for removal
								removeList.Add(client);
							}
						}
						//remove client entry, since they are not required anymore
						foreach (var removeClient in removeList)
						{
							sendCreateForClientList.Remove(removeClient);
						}
					}
				}

				//handle add messages on server
				lock (addEventList)
				{
					if (addEventList.Count > 0)
					{
						var removeList = new List<ClientData>();
						foreach (var client in addEventList.Keys)
						{
							var player = MultiplayerSystem.Instance.GetPlayer(client);
							if (player != null && player.JoinState == PlayerJoinState.ReadyToLoad)
							{
								player.JoinState = PlayerJoinState.Loading;
								
								//send events to client
								MultiplayerSystem.Instance.EventManager.AddSendEvent(addEventList[client], client);
								//mark key for removal
								removeList.Add(client);
							}
						}
						//remove client entry, since they are not required anymore
						foreach (var removeClient in removeList)
						{
							addEventList.Remove(removeClient);
						}
					}
				}
			}

			//currently only update objects are sent
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
			{
				for (int i = 0; i < Program.RootScene.Players.Count; ++i)
				{
					var player = Program.RootScene.Players[i];
					if (player.JoinState != PlayerJoinState.Playing)
					{
						continue;
					}

					var updateList = new List<INetworkObject>();
					//get all network objects which should be synchronized
					lock (networkObjectMap)
					{
						foreach (var networkObject in networkObjectMap.Values)
						{
							//sync net relevant objects for each player as well as global synced objects
							if (player != null && player.JoinState == PlayerJoinState.Playing)
							{
								if ((networkObject.Sync == SyncMode.Global || networkObject.Sync == SyncMode.Relevant) && networkObject.WantSync && networkObject.IsNetRelevantForPlayer(i))
								{
									updateList.Add(networkObject);
								}
							}
						}
					}

					if (updateList.Count > 0)
					{
						//send all network objects as update
						var client = MultiplayerSystem.Instance.GetClient(Program.RootScene.Players[i].NetworkOwnerId);
						if (client != null)
						{
							MultiplayerSystem.Instance.SendUpdateObjects<INetworkObject>(client, updateList);
						}
					}
				}

				lock (networkObjectMap)
				{
					foreach (var networkObject in networkObjectMap.Values)
					{
						networkObject.WantSync = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns the amount of level objects which needs to be added.
		/// </summary>
		/// <param name="client">
		/// A <see cref="ClientData"/>, the client which should be synchronized.
		/// </param>
		/// <returns>
		/// Returns how many BaseEntities have ClientAddToLevel set to true.
		/// </returns>
		public int SendAddLevelEntities(ClientData client)
		{
			int count = 0;
			lock (addEventList)
			{
				//add all network object createing events
				var networkEventList = new List<BaseNetworkEvent>();
				foreach (var levelObject in levelObjects)
				{
					if (levelObject.ClientAddToLevel)
					{
						count++;
						networkEventList.Add(new AddToLevelEvent(levelObject));
					}
				}

				addEventList.Add(client, networkEventList);
			}

			return count;
		}

		/// <summary>
		/// Sends create event for network objects which should be created on the client
		/// </summary>
		/// <param name="client">
		/// A <see cref="ClientData"/> which should get updated level entities.
		/// </param>
		/// <returns>
		/// Returns the count of level objects which needs to be added.
		/// </returns>
		public int SendCreateLevelEntites(ClientData client)
		{
			int count = 0;
			lock (levelObjects)
			{
				//send all objects which are currently present on the server to the client
				AddToCreateList(client, levelObjects);

				//add all network object createing events
				count = SendAddLevelEntities(client);
			}

			return count;
		}

		/// <summary>
		/// Adds a list of INetworkObjects which should be send as create messages to the client.
		/// </summary>
		/// <param name="client">
		/// A <see cref="ClientData"/>.
		/// </param>
		/// <param name="networkObjectList">
		/// IList with objects which should be created.
		/// </param>
		public void AddToCreateList<T>(ClientData client, IList<T> networkObjectList) where T : INetworkObject
		{
			lock (sendCreateForClientList)
			{
				var networkList = new List<INetworkObject>();
				foreach (var networkObject in networkObjectList)
				{
					var castedNetworkObject = networkObject as INetworkObject;
					networkList.Add(castedNetworkObject);
				}

				sendCreateForClientList.Add(client, networkList);
			}
		}

		/// <summary>
		/// Adds an entity to the level list which is send to clients on connect.
		/// Should only be used on dynamic object generation.
		/// </summary>
		/// <param name="entity">
		/// A <see cref="BaseEntity"/> which will be added to the map.
		/// </param>
		public void AddToLevelList(BaseEntity entity)
		{
			lock (levelObjects)
			{
				if (!levelObjects.Contains(entity))
				{
					levelObjects.Add(entity);
				}
			}
		}

		/// <summary>
		/// Removes an entity to the level list which is send to clients on connect.
		/// </summary>
		/// <param name="entity">
		/// A <see cref="BaseEntity"/> which must be present in the map previosuly added.
		/// </param>
		public void RemoveFromLevelList(BaseEntity entity)
		{
			lock (levelObjects)
			{
				levelObjects.Remove(entity);
			}
		}

		/// <summary>
		/// Checks if the assignReferenceContainer contains a INetworkObject.
		/// and stores it in the AssignReferenceList.
		/// </summary>
		/// <param name="assignReferenceContainer">
		/// A <see cref="AssignReferenceContainer"/> containing a reference which must be resolved.
		/// </param>
		public void AddAssignReferenceCallback<T>(AssignReferenceContainer<T> assignReferenceContainer) where T : INetworkObject
		{
			lock (assignReferenceList)
			{
				assignReferenceList.Add(new AssignReferenceContainer<INetworkObject>(
					assignReferenceContainer.NetworkId,
					(networkObject) =>
				{
					assignReferenceContainer.AssignCallback((T)networkObject);
				}));
			}
		}

		/// <summary>
		/// Checks if the assignReferenceContainer contains a INetworkObject.
		/// and stores it in the AssignReferenceList.
		/// </summary>
		/// <param name="assignReferenceContainer">
		/// A <see cref="AssignReferenceContainer"/> containing a reference which must be resolved.
		/// </param>
		public void AddAssignReferenceListCallback<T>(AssignReferenceListContainer<T> assignReferenceListContainer) where T : INetworkObject
		{
			lock (assignReferenceListList)
			{
				assignReferenceListList.Add(new AssignReferenceListContainer<INetworkObject>(
					assignReferenceListContainer.NetworkIdList,
					networkObjectList =>
				{
					IList<T> convertedList = new List<T>();

					foreach (var networkObject in networkObjectList)
					{
						convertedList.Add((T)networkObject);
					}

					assignReferenceListContainer.AssignCallback(convertedList);
				}));
			}
		}

		public void Dispose()
		{
			foreach (var networkObject in networkObjectMap.Values)
			{
				networkObject.NetworkId = -1;
			}
			networkObjectMap.Clear();
			levelObjects.Clear();
			nextNetworkId = 0;
		}
	}
}
