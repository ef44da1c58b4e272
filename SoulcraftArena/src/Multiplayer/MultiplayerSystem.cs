/*
 * Holds the single process-wide multiplayer session, in single, client or server mode, and routes
 * networking work through it. StartMultiplayerSession throws away any earlier session; a server
 * session then opens the root scene, starts its level and listens for clients, while a client
 * session waits for Connect. Shared state centres on server.ClientList, a map from ClientData to
 * BasePlayer that every method locks before touching, and on a queue of owner ids that
 * DisconnectPlayer fills and Tick drains. Tick does server housekeeping such as readiness and
 * status reports to the GIM client and dropping clients whose sockets stayed dead too long.
 * Process and Send hand work to ObjectManager and EventManager, and SendEvents, SendCreateObjects
 * and SendUpdateObjects serialize events or objects into one message for a client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Delta.Engine;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Multiplayer.GameServer;
using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.Multiplayer.Messages;
using Delta.Utilities.Compression;
using SoulcraftArena.UI;
using SoulcraftArena.Authentication;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Multiplayer
{
    public class MultiplayerSystem
    {
        /// <summary>
        /// Backing field for Instance; Dispose sets it to null, so the next read of Instance
        /// creates a fresh single-player session.
        /// </summary>
        private static MultiplayerSystem instance;

        public const int LobbyServerPort = 2222;

        /// <summary>
        /// These mode checks read Instance, so calling one before any session exists creates the
        /// default single-player instance.
        /// </summary>
        static public bool IsServer => Instance.Mode == MultiplayerMode.Server;

        static public bool IsClient => Instance.Mode == MultiplayerMode.Client;

        public MultiplayerMode Mode
        {
            get;
            private set;
        }

        static public bool IsSingle => Instance.Mode == MultiplayerMode.Single;
        /// <summary>
        /// True in both client and single modes, that is, whenever this process is not the server.
        /// </summary>
        static public bool IsClientOrSingle => Instance.Mode != MultiplayerMode.Server;

        static public MultiplayerSystem Instance
        {
            // Lazily creates a single-player session with no game data, using MaxNumberOfPlayers
            // cast to MatchmakingGameMode as its game mode.
            get
            {
                if (instance == null)
                {
                    instance = new MultiplayerSystem(MultiplayerMode.Single, null, (MatchmakingGameMode)MaxNumberOfPlayers);
                }
                return instance;
            }
        }

        public ObjectManager ObjectManager;

        public EventManager EventManager;

        /// <summary>
        /// How many updates both managers can supply together: if objects hold 5 and events 3, the
        /// result is 3.
        /// </summary>
        public int StoredUpdateCount => MathHelper.Min(ObjectManager.StoredUpdateCount, EventManager.StoredUpdateCount);

        public int CurrentBufferSize { get; set; }

        public bool WaitForBufferFill { get; set; }

        public bool UseClientBuffering { get; set; }

        public GameData GameData;

        public MatchmakingGameMode GameMode;

        public delegate Boolean UnkownPlayerJoinedDelegate(ClientData client);
        public UnkownPlayerJoinedDelegate UnkownPlayerJoined; 

        /// <summary>
        /// Set by StartListening in server mode, and by the out parameter of the MPClient
        /// constructor in Connect.
        /// </summary>
        private MPServer server;
        private MPClient client;

        /// <summary>
        /// In seconds; Tick uses it both as the grace period for dead client sockets and as the
        /// interval between status reports.
        /// </summary>
        public const float MaxReconnectTimer = 10.0f;

        public Dictionary<String, NetworkLoggingEntry> NumberOfMessagesPerType;

        /// <summary>
        /// Owner ids queued by DisconnectPlayer and handled in Tick; every access except the
        /// emptiness check locks the list itself.
        /// </summary>
        List<long> pendingDisconnectedPlayers;
        public const int MaxNumberOfPlayers = 10;

        public GoldDatabaseUpdater GoldUpdater;




        public BasePlayer OwnCharacter
        {
            get;
            private set;
        }

        public IList<BasePlayer> Characters
        {
            get;
            set;
        }

        public int LagTime
        {
            get;
            set;
        }

        /// <summary>
        /// Only set on the server path of StartMultiplayerSession, before StartServer passes it to
        /// the GIM client.
        /// </summary>
        int instanceId;
        GIMClient gimClient;
        public SkillMedalHelper SkillMedalData;



        /// <summary>
        /// Private, so sessions come only from Instance or StartMultiplayerSession; characters stay
        /// null until SetOwnCharacter or SetMultiplayerCharacters is called.
        /// </summary>
        private MultiplayerSystem(MultiplayerMode mode, GameData gameData, MatchmakingGameMode gameMode)
        {
            this.Mode = mode;

            this.GameData = gameData;
            this.GameMode = gameMode;
            this.ObjectManager = new ObjectManager();
            this.EventManager = new EventManager();

            this.OwnCharacter = null;
            this.Characters = null;
            this.pendingDisconnectedPlayers = new List<long>();

            this.NumberOfMessagesPerType = new Dictionary<string, NetworkLoggingEntry>();
        }


        public int GetClientCount()
        {
            // Returns 0 whenever there is no server or client list, as in single mode.
            if (server != null && server.ClientList != null)
            {
                lock (server.ClientList)
                {
                    return server.ClientList.Count;
                }
            }

            return 0;
        }



        /// <summary>
        /// Single mode yields an empty list and client mode a list with one null entry; server mode
        /// copies the keys under the lock, so callers can iterate the result without holding it.
        /// </summary>
        public List<ClientData> GetClientList()
        {
            var result = new List<ClientData>();
            if (Mode == MultiplayerMode.Client)
            {
                result.Add(null);
            }
            else if (Mode == MultiplayerMode.Server)
            {
                lock (server.ClientList)
                {
                    foreach (var client in server.ClientList.Keys)
                    {
                        result.Add(client);
                    }
                }
            }

            return result;
        }

        public void AcceptClient(ClientData client, BasePlayer player)
        {
            lock (server.ClientList)
            {
                // A client already in the map keeps its first player; the new one is ignored.
                if (!server.ClientList.ContainsKey(client))
                {
                    server.ClientList.Add(client, player);
                }
            }
        }

        public ClientData GetClient(long userId)
        {
            // Single player has no server, so no client carries the id.
            if (server == null)
            {
                return null;
            }
            // Linear scan that casts each key's authentication data to EncryptedUserIdTokenData
            // and returns the first whose user id matches.
            lock (server.ClientList)
            {
                foreach (var key in server.ClientList.Keys)
                {
                    if (((EncryptedUserIdTokenData)key.RemoteAuthenticationData).UserId == userId)
                    {
                        return key;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Needs a server; returns null when the client is not in the map, because TryGetValue
        /// leaves the out value at its default.
        /// </summary>
        public BasePlayer GetPlayer(ClientData client)
        {
            lock (server.ClientList)
            {
                BasePlayer player = null;

                server.ClientList.TryGetValue(client, out player);

                return player;
            }
        }

        public void RegisterPlayerObjects()
        {
            // Hands every root-scene player to ObjectManager; StartServer calls this right after
            // giving the scene an empty list.
            foreach (BasePlayer player in Program.RootScene.Players)
            {
                ObjectManager.Register(player);

                Log.Info("Registered player " + player.Name + " with network ID " + player.NetworkId);
            }
        }


        /// <summary>
        /// Disposing the old session also clears the static field, so a Single request leaves
        /// instance null and the next Instance read creates a default session. Server sessions
        /// start at once; client sessions need a later Connect.
        /// </summary>
        public static void StartMultiplayerSession(MultiplayerMode mode, GameData gameData, MatchmakingGameMode gameMode, int instanceId)
        {
            if (instance != null)
            {
                instance.Dispose();
            }

            if (mode == MultiplayerMode.Server)
            {
                instance = new MultiplayerSystem(MultiplayerMode.Server, gameData, gameMode);
                instance.instanceId = instanceId;
                instance.StartServer();
            }
            else if (mode == MultiplayerMode.Client)
            {
                instance = new MultiplayerSystem(MultiplayerMode.Client, gameData, gameMode);
            }
        }

        private void StartListening()
        {
            // Uses GameData.RemotePort, so a server session must be given game data.
            this.server = new MPServer(GameData.RemotePort);

            Log.Info("Server will now listen for clients at port " + GameData.RemotePort);
        }

        /// <summary>
        /// Only true for a client whose connection has a connected socket; server and single
        /// sessions have no client and give false.
        /// </summary>
        public bool IsConnected()
        {
            return client != null && client.Connection != null && client.Connection.Socket != null && client.Connection.Socket.Connected;
        }

        public void Connect(EncryptedMPUserIdTokenData authenticationData)
        {
            // The MPClient constructor also returns an MPServer through its out parameter, which
            // replaces the server field.
            client = new MPClient(GameData.RemoteAddress, GameData.RemotePort, GameMode, GameData.TvModeServerLocalIp, authenticationData, out server);
        }

        /// <summary>
        /// Clears the static instance whatever session it held, so later Instance reads create a
        /// new single-player session.
        /// </summary>
        public void Dispose()
        {
            ObjectManager.Dispose();

            if (server != null)
            {
                server.Dispose();
                server = null;
            }

            if (client != null)
            {
                client.Dispose();
                client.DisposeTVModeClient();
                client = null;
            }

            instance = null;
        }


        public void SetMultiplayerCharacters(IList<BasePlayer> players)
        {
            // Characters and the root scene share one list object, so a removal through either is
            // seen by both.
            Characters = players;
            Program.RootScene.Players = players;
        }

        public void SetOwnCharacter(BasePlayer player)
        {
            this.OwnCharacter = player;
        }


        /// <summary>
        /// The scene is opened and assets preloaded before the player list exists, and listening
        /// starts before the level so clients can join as it begins.
        /// </summary>
        public void StartServer()
        {
            Delta.Utilities.Helpers.Log.Info("MultiplayerSystem is firing up the game server now: " + GameMode.ToString());
            Program.RootScene = new RootScene(true);
            Program.RootScene.Open();
            StartLoadingScene.PreloadAll();

            this.gimClient = new GIMClient(instanceId);

            Program.RootScene.Players = new List<BasePlayer>();

            this.GoldUpdater = new GoldDatabaseUpdater();

            // Instance is this object here, because StartMultiplayerSession assigns instance
            // before calling StartServer.
            Instance.Characters = Program.RootScene.Players;

            Instance.RegisterPlayerObjects();

            instance.StartListening();
            Program.RootScene.TryStartLevel(BaseGameMode.CreateGameModeFromMatchmakingMode(this.GameMode));
            // Reset so Tick sends the ready notice once, on the first tick where a GameScene is
            // active.
            startupNotifySent = false;
        }
        bool startupNotifySent = false;

        /// <summary>
        /// Only queues the id; the player is removed on the next server Tick, in
        /// ProcessDisconnectPlayers.
        /// </summary>
        public void DisconnectPlayer(long playerId)
        {
            lock (pendingDisconnectedPlayers)
            {
                pendingDisconnectedPlayers.Add(playerId);
            }
        }

        /// <summary>
        /// For each queued id, the first root-scene player with that owner id is disconnected; ids
        /// with no player are dropped, as the whole queue is cleared afterwards.
        /// </summary>
        private void ProcessDisconnectPlayers()
        {
            if (pendingDisconnectedPlayers.Count > 0)
            {
                lock (pendingDisconnectedPlayers)
                {
                    foreach (var playerId in pendingDisconnectedPlayers)
                    {
                        BasePlayer disconnectPlayer = null;
                        // The scan breaks before PlayerDisconnected removes the player, so Players
                        // is not changed while it is enumerated.
                        foreach (var p in Program.RootScene.Players)
                        {
                            if (p.NetworkOwnerId == playerId)
                            {
                                disconnectPlayer = p;

                                break;
                            }
                        }

                        if (disconnectPlayer != null)
                        {
                            PlayerDisconnected(disconnectPlayer);
                        }
                    }

                    pendingDisconnectedPlayers.Clear();
                }
            }
        }

        /// <summary>
        /// Stops syncing, removes the player from scene, level and distributor, queues removal
        /// events, detaches and reports the owning client, closes its socket, then removes the
        /// network objects. A null player does nothing.
        /// </summary>
        public void PlayerDisconnected(BasePlayer player)
        {
            if (player != null)
            {
                /*
                 * Now remove the player so that he won't get synced anymore 
                 */
                Log.Info(LogCategory.Network, (int)GameLogger.NetworkLogChannel.GameState, "Disable sync for " + player.NetworkId);

                player.WantSync = false;

                Program.RootScene.Players.Remove(player);

                Program.RootScene.Level.Remove(player);
                if (Program.RootScene.Level.GameMode != null &&
                    Program.RootScene.Level.GameMode.Distributor != null)
                {
                    Program.RootScene.Level.GameMode.Distributor.RemoveUnit(player);
                }

                Instance.EventManager.AddSendEvent(new RemovePlayerStatProcessorEvent(player));

                EventManager.AddSendEvent(new RemovePlayerEvent(player));

                ClientData client = null;
                var list = server.ClientList;
                lock (list)
                {
                    // Players with a non-negative owner id match on their own id, others on their
                    // alternative player's owner id; the loop does not break, so the last matching
                    // key wins.
                    foreach (var key in server.ClientList.Keys)
                    {
                        if (player.NetworkOwnerId >= 0)
                        {
                            if (((EncryptedUserIdTokenData)key.RemoteAuthenticationData).UserId == player.NetworkOwnerId)
                            {
                                client = key;
                            }
                        }
                        else
                        {
                            if (((EncryptedUserIdTokenData)key.RemoteAuthenticationData).UserId == player.AlternativePlayer.NetworkOwnerId)
                            {
                                client = key;
                            }
                        }
                    }
                }

                if (client != null)
                {
                    // The search and the removal are separate lock sections, so the map can change
                    // between them.
                    lock (list)
                    {
                        server.ClientList.Remove(client);
                    }
                    gimClient.SendPlayerDisconnected(((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId);
                    // The socket may still be open if the connection was lost without the
                    // server noticing, so it is shut down manually here.
                    if (client.Socket != null && client.Socket.Connected)
                    {
                        client.Socket.Disconnect(false);
                    }
                }

                MultiplayerSystem.Instance.ObjectManager.RemoveObject(player.NetworkId);
                // The alternative player leaves the level and the object manager, but is not
                // removed from the root-scene Players list here.
                if (player.AlternativePlayer != null)
                {
                    Program.RootScene.Level.Remove(player.AlternativePlayer);
                    MultiplayerSystem.Instance.ObjectManager.RemoveObject(player.AlternativePlayer.NetworkId);
                }
            }
        }

        /// <summary>
        /// Sends a snapshot of owner id, matchmaking skill and team for every current player to the
        /// GIM client; needs a server session.
        /// </summary>
        public void UpdateGameInstanceManagerPlayerStatus()
        {
            List<MatchmakingPlayer> matchmakingPlayers = new List<MatchmakingPlayer>();
            foreach (BasePlayer p in Program.RootScene.Players)
            {
                MatchmakingPlayer mp = new MatchmakingPlayer(p.NetworkOwnerId, p.MatchmakingSkill, p.Team);
                matchmakingPlayers.Add(mp);
            }


            gimClient.SendGameInstancePlayerStatus(matchmakingPlayers);
        }

        public void Run()
        {
            if (Mode == MultiplayerMode.Single)
            {
                return;
            }

            if (Mode == MultiplayerMode.Client)
            {
                // Only a client pings, once per second; servers do nothing in Run.
                if (client != null)
                {
                    if (Time.EverySecond)
                    {
                        NetworkHelper.Ping();
                    }
                }
            }
        }

        /// <summary>
        /// Seconds since the last status report, added up in Tick.
        /// </summary>
        float statusTimer = 0;
        public void Tick()
        {
            if (Mode == MultiplayerMode.Single)
            {
                return;
            }

            if (Mode == MultiplayerMode.Server)
            {
                if (server == null)
                {
                    return;
                }

                if (!startupNotifySent && Program.OverrideScene is GameScene)
                {
                    startupNotifySent = true;
                    this.gimClient.SendGameServerReady();
                }

                // The timer keeps rising while no GameScene is active, so a report goes out on the
                // first tick one appears after the interval. The sent time is game time minus
                // maximum game time: 30 and 300 give -270.
                statusTimer += Time.TickDelta;
                if (statusTimer > MaxReconnectTimer)
                {
                    GameScene gs = Program.OverrideScene as GameScene;
                    if (gs != null)
                    {
                        statusTimer = 0;
                        gimClient.SendGameInstanceStatus(gs.CurrentGameStateType, gs.GameTimeProcessor.GameTime - (int)gs.currentLevel.GameMode.MaximumGameTime);
                    }
                }

                ProcessDisconnectPlayers();

                var list = server.ClientList;
                lock (list)
                {
                    // Dead clients are gathered first and removed afterwards, because a Dictionary
                    // cannot change while its Keys are enumerated.
                    List<ClientData> removeList = new List<ClientData>();

                    foreach (var client in server.ClientList.Keys)
                    {
                        // Each tick with a missing or closed socket adds the tick's duration, so a
                        // client is dropped once this passes 10 seconds.
                        if (client.Socket == null || !client.Socket.Connected)
                        {
                            client.DisconnectedTime += Time.TickDelta;
                            if (client.DisconnectedTime > MaxReconnectTimer)
                            {
                                removeList.Add(client);
                            }
                        }
                    }

                    foreach (var client in removeList)
                    {
                        Log.Info("Removing a dead client " + client.RemoteAuthenticationData);

                        BasePlayer disconnectedPlayer = null;
                        // The client's character is the first player whose owner id equals the
                        // client's user id.
                        foreach (var p in Program.RootScene.Players)
                        {
                            if (p.NetworkOwnerId == ((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId)
                            {
                                disconnectedPlayer = p;
                                break;
                            }
                        }

                        // A dead client with no matching character is dropped from the list and
                        // reported directly. When a character exists, PlayerDisconnected removes and
                        // reports the client instead. That call re-enters the lock on the same
                        // thread, which C# lock allows.
                        if (disconnectedPlayer == null)
                        {
                            server.ClientList.Remove(client);
                            gimClient.SendPlayerDisconnected(((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId);
                        }

                        PlayerDisconnected(disconnectedPlayer);
                    }

                    removeList.Clear();
                }
            }
        }

        /// <summary>
        /// Skipped in single mode and on a server that is not listening yet; clients process even
        /// when disconnected, unlike in Send.
        /// </summary>
        public void Process()
        {
            if (Mode == MultiplayerMode.Single || (Mode == MultiplayerMode.Server && server == null))
            {
                return;
            }

            this.ObjectManager.Process();
            this.EventManager.Process();
        }

        public void Send()
        {
            if (Mode == MultiplayerMode.Single || (Mode == MultiplayerMode.Server && server == null))
            {
                return;
            }

            // A client that is not connected sends nothing, so a lost connection holds back
            // outgoing updates.
            if (Mode == MultiplayerMode.Client && !IsConnected())
            {
                return;
            }

            this.ObjectManager.Send();
            this.EventManager.Send();
        }

        /// <summary>
        /// Ends the buffering wait once client buffering is on and both managers report full
        /// buffers; nothing here sets the wait back.
        /// </summary>
        public void TickBuffering()
        {
            if (UseClientBuffering && ObjectManager.BufferFull && EventManager.BufferFull)
            {
                WaitForBufferFill = false;

                Time.TickToRenderAdvanceFreezed = false;
            }
        }

        /// <summary>
        /// On the server, positional events with distance checking whose position lies beyond the
        /// sync distance from the client camera are removed from the caller's own list. The message
        /// is an int count, then an id byte and the data for each event.
        /// </summary>
        public void SendEvents(ClientData client, List<BaseNetworkEvent> eventList)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                if (Mode == MultiplayerMode.Server)
                {
                    List<BaseNetworkEvent> filterList = new List<BaseNetworkEvent>();
                    BasePlayer c = Instance.GetPlayer(client);
                    if (c != null)
                    {
                        for (int i = 0; i < eventList.Count; i++)
                        {
                            BaseNetworkEvent networkEvent = eventList[i];
                            BasePostionalNetworkEventWithId posEvent = networkEvent as BasePostionalNetworkEventWithId;
                            if (posEvent != null && posEvent.ActivateDistanceCheck)
                            {
                                // Squared distances are compared, so no square root is needed: a
                                // threshold of 400 would mean 20 units.
                                if (Vector.DistanceSquared(c.ClientCameraPosition, posEvent.EventPosition) > BaseEntity.MinDistanceSqForSync)
                                {
                                    filterList.Add(networkEvent);
                                }
                            }
                        }

                        // Removal waits until the index loop ends, so the indices stay valid
                        // during the scan.
                        foreach (var filteredEvent in filterList)
                        {
                            eventList.Remove(filteredEvent);
                        }
                    }
                    else
                    {
                        Log.Info(LogCategory.Network, (int)GameLogger.NetworkLogChannel.General, "Tried to send events to client with nonexisting player?  Skipping sync distance check / filterlist");
                    }
                }


                int numberOfEvents = eventList.Count;
                writer.Write(numberOfEvents);
                
                foreach (var networkEvent in eventList)
                {
                    // The registry id is cast to a single byte on the wire, and PreSendHook runs
                    // before the event writes itself.
                    byte eventId = (byte)EventRegistry.GetId(networkEvent);

                    networkEvent.PreSendHook();

                    writer.Write(eventId);
                    networkEvent.WriteToStream(writer, ReadWriteMode.Default);
                }

                writer.Flush();

                // A client always sends to its own server and ignores the client argument.
                if (Mode == MultiplayerMode.Client)
                {
                    this.client.Send((byte) MultiplayerMessage.Event, stream);

                }
                else if (Mode == MultiplayerMode.Server)
                {
                    server.Send(client, (byte) MultiplayerMessage.Event, stream);
                }
            }
        }

        /// <summary>
        /// Each object block holds the network id, a marker byte 2 and the object written by
        /// ObjectHelper; each block is written after its length, and the whole buffer is
        /// compressed. It uses the same message type as SendUpdateObjects, whose markers are 1 or
        /// 0.
        /// </summary>
        public void SendCreateObjects<T>(ClientData client, IList<T> objectList) where T : INetworkObject
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                int numberOfObjects = objectList.Count;
                StreamHelper.WriteNumberMostlySmallerThan255(writer, numberOfObjects);

                foreach (var networkObject in objectList)
                {
                    INetworkObject iNetworkObj = networkObject;

                    // A separate stream per object lets the block length be known and written
                    // before the block itself.
                    using (var objectStream = new MemoryStream())
                    {
                        var objectWriter = new BinaryWriter(objectStream);

                        StreamHelper.WriteNumberMostlySmallerThan16Bit(objectWriter, iNetworkObj.NetworkId);

                        objectWriter.Write((byte)2);

                        ObjectHelper.WriteToStream(objectWriter, ReadWriteMode.Default, iNetworkObj);

                        byte[] objectData = objectStream.ToArray();

                        StreamHelper.WriteNumberMostlySmallerThan255(writer, objectData.Length);
                        writer.Write(objectData);
                    }
                }



                writer.Flush();
                var compressed = SimpleCompression.Compress(stream.ToArray());
                if (Mode == MultiplayerMode.Client)
                {
                    this.client.SendBytes((byte)MultiplayerMessage.ServerUpdateObjects, compressed);

                }
                else if (Mode == MultiplayerMode.Server)
                {
                    server.SendBytes(client, (byte)MultiplayerMessage.ServerUpdateObjects, compressed);
                }
            }
        }

        /// <summary>
        /// Same layout as SendCreateObjects, but objects whose Sync is Always get marker 1 and a
        /// full write, all others marker 0 and a default write.
        /// </summary>
        public void SendUpdateObjects<T>(ClientData client, IList<T> objectList) where T : INetworkObject
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                int numberOfObjects = objectList.Count;
                StreamHelper.WriteNumberMostlySmallerThan255(writer, numberOfObjects);

                foreach (var networkObject in objectList)
                {
                    INetworkObject iNetworkObj = networkObject;

                    using (var objectStream = new MemoryStream())
                    {
                        var objectWriter = new BinaryWriter(objectStream);

                        StreamHelper.WriteNumberMostlySmallerThan16Bit(objectWriter, iNetworkObj.NetworkId);

                        objectWriter.Write(iNetworkObj.Sync == SyncMode.Always ? (byte)1 : (byte)0);
                        iNetworkObj.WriteToStream(objectWriter, iNetworkObj.Sync == SyncMode.Always ? ReadWriteMode.Full : ReadWriteMode.Default);

                        byte[] objectData = objectStream.ToArray();

                        StreamHelper.WriteNumberMostlySmallerThan255(writer, objectData.Length);
                        writer.Write(objectData);
                    }
                }

                writer.Flush();

                var compressed = SimpleCompression.Compress(stream.ToArray());

                if (Mode == MultiplayerMode.Client)
                {
                    this.client.SendBytes((byte)MultiplayerMessage.ServerUpdateObjects, compressed);

                }
                else if (Mode == MultiplayerMode.Server)
                {
                    server.SendBytes(client, (byte)MultiplayerMessage.ServerUpdateObjects, compressed);
                }
            }
        }
        /// <summary>
        /// Calls notifyRemoteDelegate and returns true only when this session's mode equals
        /// directMode and direct is false; in every other case it returns false and calls nothing.
        /// </summary>
        public bool Sync(MultiplayerMode directMode, bool direct, SyncDelegate notifyRemoteDelegate, SyncDelegate remoteDelegate)
        {
            if (Mode == directMode && !direct)
            {
                notifyRemoteDelegate();
                return true;
            }
            else
            {
                return false;
            }
        }
    }


}
