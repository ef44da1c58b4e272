/*
 * Asks clients to call SwapAnimation on a unit with a source name and a destination name. The
 * sender registers the unit and sends its id. The two names travel as strings in fixed order. The
 * client looks the unit up by the first id before swapping.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Entities.Units;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class SwapAnimationEvent : BaseNetworkWithIdEvent
    {
        private BaseUnit unit;
        private string sourceName;
        private string destName;

        /// <summary>
        /// Empty names and no unit; ReadFromStream fills the names and Execute finds the unit.
        /// </summary>
        public SwapAnimationEvent()
            : this(null, "", "")
        {
        }

        public SwapAnimationEvent(BaseUnit setUnit, string setSourceName, string setDestName)
        {
            unit = setUnit;
            sourceName = setSourceName;
            destName = setDestName;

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

            // The field is replaced with the object registered under the first id; nothing happens
            // if none is found.
            unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(NetworkIdList[0]);

            if (unit != null)
            {
                unit.SwapAnimation(sourceName, destName);
            }
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Source before destination; ReadFromStream must keep this order or the two names
            // would trade places.
            writer.Write(sourceName);
            writer.Write(destName);
        }

        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            sourceName = reader.ReadString();
            destName = reader.ReadString();
        }
    }
}
