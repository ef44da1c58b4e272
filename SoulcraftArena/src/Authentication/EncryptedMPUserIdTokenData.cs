/*
 * Extends the encrypted user-id token with a group id and a group size. Save writes them after the
 * base fields, and Load reads them back in the same order.
 */
using Delta.Utilities.Authentication;
using System.IO;

namespace SoulcraftArena.Authentication
{
    public class EncryptedMPUserIdTokenData : Delta.Utilities.Authentication.Authentication.EncryptedUserIdTokenData
    {
        public int GroupId;
        public int GroupSize;

        public EncryptedMPUserIdTokenData() : base()
        {
            // With no group data given, the defaults are group id -1 and size 0.
            this.GroupId = -1;
            this.GroupSize = 0;
        }

        public EncryptedMPUserIdTokenData(long userId, byte[] token, int groupId, int groupSize) : base(userId, token)
        {
            this.GroupId = groupId;
            this.GroupSize = groupSize;
        }

        public override void Save(BinaryWriter writer)
        {
            base.Save(writer);
            writer.Write(this.GroupId);
            writer.Write(this.GroupSize);
        }

        public override void Load(BinaryReader reader)
        {
            base.Load(reader);
            this.GroupId = reader.ReadInt32();
            this.GroupSize = reader.ReadInt32();
        }

        public override string ToString()
        {
            // Only GroupId is appended; GroupSize does not appear in the text.
            return base.ToString() + " - " + this.GroupId;
        }

    }
}
