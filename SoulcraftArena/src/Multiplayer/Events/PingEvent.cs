/*
 * Measures the round trip between client and server. The client sends the event stamped with its
 * send time. The server notes when it arrived and replies with a copy carrying that start time,
 * stamping how long it held the event just before sending. The client then subtracts its send time
 * and the server's holding time from its own arrival time. Each subtraction uses only one
 * machine's clock, so the two clocks never need to agree.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using Delta.Engine;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using System;
    using System.IO;
    using Delta.Utilities.Datatypes;
    using SoulcraftArena;
    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Helpers.Networking;

    /// <summary>
    /// Event used to calculate the Ping time of the client.
    /// </summary>
    public class PingEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Local arrival time, set in PostReceiveHook; it is not written to the stream.
        /// </summary>
        private long receiveTime;
        
        public long StartTime { get; set; }

        public long RemoteProcessDelay { get; set; }

        public PingEvent()
        {

        }

        public PingEvent(BasePlayer setPlayer)
        {
            if (setPlayer == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(setPlayer);
            this.NetworkIdList.Add(setPlayer.NetworkId);
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            if (MultiplayerSystem.IsServer)
            {
                // A reply built by the server carries no ids, so an event without one is not
                // answered.
                if (this.NetworkIdList.Count <= 0)
                {
                    return;
                }

                BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(this.NetworkIdList[0]);

                // A player with a negative owner id gets no reply.
                if (player == null || player.NetworkOwnerId < 0)
                {
                    return;
                }

                ClientData client = MultiplayerSystem.Instance.GetClient(player.NetworkOwnerId);

                if (client == null)
                {
                    return;
                }

                PingEvent replyEvent = new PingEvent();
                replyEvent.StartTime = this.StartTime;
                // Copying receiveTime lets PreSendHook on the server measure how long the event
                // waited there.
                replyEvent.receiveTime = this.receiveTime;

                MultiplayerSystem.Instance.EventManager.AddSendEvent(replyEvent, client);
            }
            else
            {
                // Example: the client sends at 1000 on its clock, the server receives at 5000 and
                // sends the reply at 5004 on its clock (delay 4), and the client receives at 1060,
                // giving 1060 - 1000 - 4 = 56 spent in transit.
                NetworkHelper.PingCompleted(this.receiveTime - this.StartTime - this.RemoteProcessDelay);
            }
        }

        /// <summary>
        /// Called, when the event was send.
        /// </summary>
        public override void PreSendHook()
        {
            if (MultiplayerSystem.IsServer)
            {
                // Time between the original event's arrival on the server and this reply leaving
                // it.
                this.RemoteProcessDelay = Time.CurrentExactMilliseconds - this.receiveTime;
            }
            else
            {
                // On the client the hook stamps the moment of sending.
                this.StartTime = Time.CurrentExactMilliseconds;
            }
        }

        /// <summary>
        /// Apply the necessary modifications after the receive hook.
        /// </summary>
        public override void PostReceiveHook()
        {
            this.receiveTime = Time.CurrentExactMilliseconds;
        }
        
        /// <summary>
        /// Writes to stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            writer.Write(this.StartTime);
            writer.Write(this.RemoteProcessDelay);
        }

        /// <summary>
        /// Reads from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            this.StartTime = reader.ReadInt64();
            this.RemoteProcessDelay = reader.ReadInt64();
        }
    }
}
