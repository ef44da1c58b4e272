/*
 * Queues network events in both directions and runs the received ones. StoreEvents decodes
 * incoming events into batches, Process runs and then drops them, and on a client
 * ProcessDelayedEvents releases events that arrived before the player was in play. The
 * AddSendEvent overloads queue outgoing events, and Send drains those queues into per-recipient
 * lists. How batches build up depends on the mode: a server, or a client without buffering, merges
 * everything into batch 0, while a buffering client keeps one batch per received packet and plays
 * them back one batch per Process call.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer.Events;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;

namespace SoulcraftArena.Multiplayer.Messages
{
    public class EventManager : BaseManager
    {
        /// <summary>
        /// Batches of received events, oldest first, where only index 0 is ever executed; its count
        /// is what BufferFull and StoredUpdateCount report.
        /// </summary>
        private List<List<BaseNetworkEvent>> storedEventList;
        /// <summary>
        /// Client-side events that arrived before the own character was Playing; they wait here
        /// until ProcessDelayedEvents moves them into batch 0.
        /// </summary>
        private List<BaseNetworkEvent> delayedEventList;

        /// <summary>
        /// Outgoing events with no target client, which go to every client on a server.
        /// </summary>
        private List<BaseNetworkEvent> broadcastSendList;
        private List<BaseNetworkEvent> sendList;

        public int StoredUpdateCount { get { return storedEventList.Count; } }

        public override bool BufferFull
        {
            get { return storedEventList.Count >= MultiplayerSystem.Instance.CurrentBufferSize; }
        }

        public EventManager()
        {
            storedEventList = new List<List<BaseNetworkEvent>>();
            broadcastSendList = new List<BaseNetworkEvent>();
            sendList = new List<BaseNetworkEvent>();
            delayedEventList = new List<BaseNetworkEvent>();
        }

        public bool TvModeClient { get; set; }

        public bool TvModeServer { get; set; }

        /// <summary>
        /// Adds a locally made event to the front batch so that the next Process runs it. With
        /// client buffering, this is the oldest pending batch rather than a new one.
        /// </summary>
        public void InjectEvent(BaseNetworkEvent evt)
        {
            if (storedEventList.Count <= 0)
            {
                storedEventList.Add(new List<BaseNetworkEvent>());
            }

            lock (storedEventList)
            {
                storedEventList[0].Add(evt);
            }
        }

        /// <summary>
        /// Add Event to be send at Server or Client
        /// </summary>
        /// <param name="evt"></param>
        public void AddSendEvent(BaseNetworkEvent evt)
        {
            AddSendEvent(evt, null);
        }

        public void AddSendEvent(BaseNetworkEvent evt, ClientData targetClient)
        {
            // TargetClient is set before choosing the queue, so Send can group sendList entries by
            // recipient.
            evt.TargetClient = targetClient;
            if (targetClient != null)
            {
                lock (sendList)
                {
                    sendList.Add(evt);
                }
            }
            else
            {
                lock (broadcastSendList)
                {
                    broadcastSendList.Add(evt);
                }
            }
        }

        public void AddSendEvent<T>(IList<T> evtList) where T : BaseNetworkEvent
        {
            this.AddSendEvent<T>(evtList, null);
        }

        public void AddSendEvent<T>(IList<T> evtList, ClientData targetClient) where T : BaseNetworkEvent
        {
            if (targetClient != null)
            {
                lock (sendList)
                {
                    foreach (var evt in evtList)
                    {
                        BaseNetworkEvent baseEvt = evt as BaseNetworkEvent;
                        baseEvt.TargetClient = targetClient;
                        sendList.Add(baseEvt);
                    }
                }
            }
            else
            {
                lock (broadcastSendList)
                {
                    foreach (var evt in evtList)
                    {
                        BaseNetworkEvent baseEvt = evt as BaseNetworkEvent;
                        // Resets any target the event already carried, so a broadcast event never
                        // keeps a stale recipient.
                        baseEvt.TargetClient = null;
                        broadcastSendList.Add(baseEvt);
                    }
                }
            }
        }

        public void StoreEvents(ClientData client, BinaryReader data)
        {
            // Expected layout: an Int32 event count, then for each event one byte holding its
            // EventRegistry id, followed by the event's own serialized fields.
            int count = data.ReadInt32();
            List<BaseNetworkEvent> events = new List<BaseNetworkEvent>();

            try
            {
                for (int i = 0; i < count; ++i)
                {
                    // The byte id indexes EventRegistry's type table, so sender and receiver must
                    // register event types in the same order.
                    BaseNetworkEvent evt = ObjectHelper.CreateInstance<BaseNetworkEvent>(EventRegistry.GetType(data.ReadByte()));

                    evt.Client = client;
                    long currentPos = data.BaseStream.Position;

                    evt.ReadFromStream(data, ReadWriteMode.Networking);
                    evt.PostReceiveHook();

                    // Loading events always pass through; any other event on a client is held back
                    // until the own character exists and is Playing and the scene has a Players
                    // list.
                    if (MultiplayerSystem.IsClient && !evt.IsLoadingEvent)
                    {
                        // This event came before game has been loaded yet, store it for later to be processed after load is complete.
                        if (MultiplayerSystem.Instance.OwnCharacter == null ||
                            MultiplayerSystem.Instance.OwnCharacter.JoinState != PlayerJoinState.Playing ||
                            Program.RootScene.Players == null)
                        {
                            delayedEventList.Add(evt);
                            continue;
                        }
                    }

                    events.Add(evt);
                }

                // Events are stored only after the whole packet has been read, so an exception
                // stores none of them, although events already moved to delayedEventList stay
                // there.
                lock (storedEventList)
                {
                    if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server || !MultiplayerSystem.Instance.UseClientBuffering)
                    {
                        if (storedEventList.Count == 0)
                        {
                            storedEventList.Add(events);
                        }
                        else
                        {
                            storedEventList[0].AddRange(events);
                        }                       
                    }
                    else
                    {
                        // Buffering client: each packet becomes its own batch. For example, three
                        // packets stored before a Process call give StoredUpdateCount 3.
                        storedEventList.Add(events);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Info(e.Message);
            }
        }

        public void ProcessDelayedEvents()
        {
            // Creates batch 0 if it is missing, so the delayed events have somewhere to go even
            // when nothing else is stored.
            if (storedEventList.Count <= 0)
            {
                storedEventList.Add(new List<BaseNetworkEvent>());
            }

            lock (storedEventList)
            {
                storedEventList[0].AddRange(delayedEventList);
                delayedEventList.Clear();
            }
        }

        public override void Process()
        {
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client &&
                    MultiplayerSystem.Instance.UseClientBuffering)
            {
                // While WaitForBufferFill is set, nothing runs until enough batches are queued.
                // With CurrentBufferSize 3 and two stored batches, Process returns; once a third
                // arrives, batch 0 runs and two remain.
                if (MultiplayerSystem.Instance.WaitForBufferFill &&
                    storedEventList.Count < MultiplayerSystem.Instance.CurrentBufferSize)
                    return;

                if (storedEventList.Count <= 0)
                    return;
            }

            if (storedEventList.Count <= 0)
                return;

            lock (storedEventList)
            {
                foreach (BaseNetworkEvent evt in storedEventList[0])
                {
                    evt.Execute();
                }

                // A server, or a non-buffering client, reuses the single batch by clearing it,
                // while a buffering client removes the front batch so the next packet's batch
                // moves up to index 0.
                if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server ||
                    !MultiplayerSystem.Instance.UseClientBuffering)
                {
                    storedEventList[0].Clear();
                }
                else
                {
                    storedEventList.RemoveAt(0);
                }
            }
        }

        public override void Send()
        {
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                // On a client, everything goes in one call with a null recipient, broadcast events
                // before targeted ones, because both queues are drained in that order.
                List<BaseNetworkEvent> tempSendList = new List<BaseNetworkEvent>();

                lock (broadcastSendList)
                {
                    if (broadcastSendList.Count > 0)
                    {
                        tempSendList.AddRange(broadcastSendList);
                        broadcastSendList.Clear();
                    }
                }

                lock (sendList)
                {
                    if (sendList.Count > 0)
                    {
                        tempSendList.AddRange(sendList);
                        sendList.Clear();
                    }
                }

                if(tempSendList.Count > 0)
                {
                    MultiplayerSystem.Instance.SendEvents(null, tempSendList);
                }
            }
            else
            {
                // Server: one list per non-null client in the current client list, so every
                // connected client gets a SendEvents call even when its list is empty.
                var tempSendList = new Dictionary<ClientData, List<BaseNetworkEvent>>();
                List<ClientData> clients = MultiplayerSystem.Instance.GetClientList();
                foreach (ClientData client in clients)
                {
                    if (client != null)
                    {
                        tempSendList.Add(client, new List<BaseNetworkEvent>());
                    }
                }

                lock (broadcastSendList)
                {
                    if (broadcastSendList.Count > 0)
                    {
                        foreach (ClientData client in clients)
                        {
                            if (client != null)
                            {
                                // Each broadcast event is added to every client's list, so a
                                // single event object is sent once per client.
                                tempSendList[client].AddRange(broadcastSendList);
                            }
                        }

                        broadcastSendList.Clear();
                    }
                }

                lock (sendList)
                {
                    if (sendList.Count > 0)
                    {                       
                        foreach (BaseNetworkEvent evt in sendList)
                        {
                            // A target that is not in the current client list still gets its own
                            // entry and is sent to.
                            if (!tempSendList.ContainsKey(evt.TargetClient))
                            {
                                tempSendList.Add(evt.TargetClient, new List<BaseNetworkEvent>());
                            }
                            tempSendList[evt.TargetClient].Add(evt);
                        }
                        sendList.Clear();
                    }
                }

                foreach (var key in tempSendList.Keys)
                {
                    MultiplayerSystem.Instance.SendEvents(key, tempSendList[key]);
                }
            }
        }
    }
}
