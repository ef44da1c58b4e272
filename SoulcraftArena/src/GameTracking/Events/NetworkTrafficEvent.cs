using System;
using SoulcraftArena.GameTracking;

namespace SoulcraftArena.GameTracking.Events
{
    /// <summary>
    /// Network Traffic processor event
    /// </summary>
    public class NetworkTrafficEvent: ProcessorEvent, IComparable
    {
        /// <summary> 
        /// Event name (a network event house-kept in a certain mediator) 
        /// Name could be even composed out from numerous network events.
        /// </summary>
        public string EventName;

        /// <summary> Latest network message tick </summary>
        public long MessageTick;

        /// <summary> Bytes Sent </summary>
        public long BytesSent;

        /// <summary> Bytes Received </summary>
        public long BytesRecvd;

        /// <summary> Constructor </summary>
        public NetworkTrafficEvent()
        {
            // Traffic stats stay local and are never sent to clients.
            this.WantSync = false;
        }

        public override bool Equals(object obj)
        {
            var netEvent = obj as NetworkTrafficEvent;
            if (netEvent == null)
                return base.Equals(obj);

            // Two traffic events are equal when their names match, whatever their byte counts; a
            // null EventName throws here.
            return this.EventName.Equals(netEvent.EventName);
        }

        public override int GetHashCode()
        {
            return EventName.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            var netEvent = obj as NetworkTrafficEvent;
            if (netEvent == null)
                throw new ArgumentException();

            // Compares on bytes sent when this event has sent anything, otherwise on bytes
            // received, so a mixed list has no consistent order.
            if (this.BytesSent > 0)
                return this.BytesSent.CompareTo(netEvent.BytesSent);
            else
                return this.BytesRecvd.CompareTo(netEvent.BytesRecvd);
        }
    }
}
