/*
 * Holds one purchase record from the backend. WriteToStream and ReadFromStream share one field
 * order: Int64 user id, Int64 transaction id, 20 raw signature bytes, a length-prefixed string,
 * then a boolean. CheckData runs after construction and after every read, so any instance with
 * null JSON or a signature that is not exactly 20 bytes throws instead of being kept.
 */
using System;
using System.IO;

namespace SoulcraftArena.Billing.Caldato
{
    public class CaldatoPurchase
    {
        public long UserId { get; private set; }
        public long TransactionId { get; private set; }
        public byte[] Signature { get; private set; }
        public string JsonData { get; private set; }
        public bool Sandbox { get; private set; }

        /// <summary>
        /// Builds a blank record that passes CheckData, so it can be created first and then filled
        /// by ReadFromStream.
        /// </summary>
        public CaldatoPurchase()
            : this(-1, -1, new byte[20], "", true)
        {
        }

        public CaldatoPurchase(long userId, long transactionId, byte[] signature, string jsonData, bool sandbox)
        {
            UserId = userId;
            TransactionId = transactionId;
            Signature = signature;
            JsonData = jsonData;
            Sandbox = sandbox;

            CheckData();
        }

        public void WriteToStream(BinaryWriter writer)
        {
            writer.Write(UserId);
            writer.Write(TransactionId);
            // BinaryWriter writes a byte array raw, with no length prefix, so the reader depends
            // on the fixed 20-byte size.
            writer.Write(Signature);
            // BinaryWriter prefixes the string with its 7-bit-encoded byte length, which
            // ReadString expects.
            writer.Write(JsonData);
            writer.Write(Sandbox);
        }

        public void ReadFromStream(BinaryReader reader)
        {
            UserId = reader.ReadInt64();
            TransactionId = reader.ReadInt64();
            // ReadBytes returns fewer bytes at the end of the stream instead of throwing, and
            // CheckData then rejects the short signature with ArgumentOutOfRangeException.
            Signature = reader.ReadBytes(20);
            JsonData = reader.ReadString();
            Sandbox = reader.ReadBoolean();

            CheckData();
        }

        private void CheckData()
        {
            if (JsonData == null)
            {
                throw new ArgumentNullException("jsonData is null");
            }

            if (Signature == null)
            {
                throw new ArgumentNullException("signature is null");
            }

            if (Signature.Length != 20)
            {
                throw new ArgumentOutOfRangeException("signature length != 20");
            }
        }
    }
}
