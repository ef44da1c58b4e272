#region Using Directives

using System.IO;

using Delta.Utilities.Helpers;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class AuthenticationFailedEvent : BaseNetworkEvent
    {
        /// <summary>
        /// Status
        /// 0 = Success
        /// 1 = internal error retrieving auth token
        /// 2 = Invalid username and/or password
        /// 3 = Account activation pending
        /// 4 = Account temporarily blocked (e.g.To many login attempts)
        /// 5 = Account permanently blocked
        /// 6 = Client update required
        /// 7 = Player kicked for leaving during match
        /// 8 = Account not linked
        /// </summary>
        public byte Status;

        /// <summary>
        /// Receivers build the event with status 0, then ReadFromStream overwrites it.
        /// </summary>
        public AuthenticationFailedEvent()
            : this((byte)0)
        {
        }

        public AuthenticationFailedEvent(byte statusCode)
        {
            IsLoadingEvent = true;
            Status = statusCode;
        }

        public override void Execute()
        {
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                // Only status 7 is accepted silently. Every other value, including 0 (success), is
                // just logged.
                switch (Status)
                {
                    case 7:
                        break;

                    default:
                        Log.Info("AuthenticationFailedEvent send unkown result" + this.Status);
                        break;
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // One byte on the wire, matching the single ReadByte in ReadFromStream, so codes above
            // 255 cannot be sent.
            writer.Write(Status);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            Status = reader.ReadByte();
        }
    }
}
