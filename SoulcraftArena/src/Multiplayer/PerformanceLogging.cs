/*
 * Holds per-key counts of network messages and bytes, with two comparers that order entries by
 * bytes sent or by bytes received.
 */
using System;
using System.Collections.Generic;

namespace SoulcraftArena.Multiplayer {
    public class NetworkLoggingEntry {
        public String Key;
        public int MessageCountSent;
        public int messageCountRecvd;
        public long totalSentBytes;
        public long totalRecvdBytes;
    }

    /// <summary>
    /// This sorts in ascending order by totalSentBytes, so List.Sort puts the smallest sender
    /// first, and a null entry throws.
    /// </summary>
    public class LoggingEntryComparerBySent : Comparer<NetworkLoggingEntry> {
        public override int Compare(NetworkLoggingEntry x, NetworkLoggingEntry y) {
            return x.totalSentBytes.CompareTo(y.totalSentBytes);
        }
    }

    /// <summary>
    /// This sorts in ascending order by totalRecvdBytes, for example 10 before 200.
    /// </summary>
    public class LoggingEntryComparerByRecvd : Comparer<NetworkLoggingEntry> {
        public override int Compare(NetworkLoggingEntry x, NetworkLoggingEntry y) {
            return x.totalRecvdBytes.CompareTo(y.totalRecvdBytes);
        }
    }
}
