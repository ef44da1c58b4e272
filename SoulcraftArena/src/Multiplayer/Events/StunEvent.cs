/*
 * Stuns a unit on clients. The sender registers the unit and sends its id with a duration and a
 * position. The client finds the unit by that id and teleports it to the position. It then
 * activates a StunBuff flagged as from the server, using the sent duration and a zero modifier.
 */
#region Using Directives

using System.IO;

using Delta.Utilities.Datatypes;

using SoulcraftArenaServerDatatypes;

using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Entities.Units;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class StunEvent : BaseNetworkWithIdEvent
    {

        /// <summary>
        /// Set on the sender; on a client, Execute overwrites it with the unit looked up from the
        /// first network id.
        /// </summary>
        private BaseUnit unit;
        private float duration;
        /// <summary>
        /// Sent alongside the duration; the client teleports the unit here before stunning it.
        /// </summary>
        private Vector position;

        public StunEvent()
            : this(null, 0.0f, Vector.Zero)
        {
        }

        public StunEvent(BaseUnit setUnit, float setDuration, Vector setPosition)
        {
            unit = setUnit;
            duration = setDuration;
            position = setPosition;

            if (unit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(unit);
                NetworkIdList.Add(unit.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            {
                return;
            }

            unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[0]);

            if (unit != null)
            {
                // Teleporting comes before the buff, so the stun starts with the unit at the sent
                // position.
                unit.Teleport(position, true);

                StunBuff buffStun = new StunBuff();
                buffStun.IsBuffFromServer = true;
                buffStun.Duration = duration;
                buffStun.Modifier = 0.0f;
                buffStun.Activate(unit);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Duration goes out as a float, then the position through Vector.Save; ReadFromStream
            // reads them back in this order.
            writer.Write(duration);
            position.Save(writer);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            duration = reader.ReadSingle();
            position.Load(reader);
        }
    }
}
