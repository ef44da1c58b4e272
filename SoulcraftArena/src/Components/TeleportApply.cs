/*
 * Moves a unit to a location chosen by the TeleportTarget setting and turns it to face the
 * matching direction. Apply calls GetTargetPosition and GetTargetDirection, which share the same
 * lookup. For Base, that lookup finds the player's spawn point in the unit's level by spawn point
 * id and team. Both helpers are protected so a subclass can reuse them. TeleportTarget is saved to
 * XML by enum name and sent over network streams as an int.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TeleportApply : BaseTargetApply
    {
        private const string TeleportTargetProperty = "TeleportTarget";

        public TeleportTarget TeleportTarget { get; set; }

        public override void Apply(BaseUnit unit)
        {
            // Position is set before direction. When the lookup cannot resolve a case, the unit
            // lands at Vector.Zero with a zero direction.
            unit.Teleport(GetTargetPosition(unit), true);
            unit.Direction = GetTargetDirection(unit);
        }

        /// <summary>
        /// Only Base (the player's spawn point) is handled; every other TeleportTarget yields Vector.Zero.
        /// </summary>
        protected Vector GetTargetPosition(BaseUnit unit)
        {
            switch(TeleportTarget)
            {
                case TeleportTarget.Base:
                {
                    BasePlayer player = unit as BasePlayer;

                    // Non-player units, and units not placed in a level, fall through to the zero
                    // result.
                    if(player != null && unit.ParentLevel != null)
                    {
                        PlayerSpawnPoint playerSpawnPoint = unit.ParentLevel.GetPlayerSpawnPoint(player.SpawnPointId, (int) player.Team);

                        if(playerSpawnPoint != null)
                        {
                            return playerSpawnPoint.Position;
                        }
                    }

                    break;
                }
            }

            return Vector.Zero;
        }

        /// <summary>
        /// Mirrors the lookup in GetTargetPosition but returns the spawn point's Direction. Any
        /// unresolved case, including a missing spawn point, yields Vector.Zero.
        /// </summary>
        protected Vector GetTargetDirection(BaseUnit unit)
        {
            switch(TeleportTarget)
            {
                case TeleportTarget.Base:
                {
                    BasePlayer player = unit as BasePlayer;

                    if(player != null && unit.ParentLevel != null)
                    {
                        PlayerSpawnPoint playerSpawnPoint = unit.ParentLevel.GetPlayerSpawnPoint(player.SpawnPointId, (int) player.Team);

                        if(playerSpawnPoint != null)
                        {
                            return playerSpawnPoint.Direction;
                        }
                    }

                    break;
                }
            }

            return Vector.Zero;
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(TeleportTargetProperty, TeleportTarget.ToString());

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            TeleportTarget = (TeleportTarget) System.Enum.Parse(typeof (TeleportTarget), node.GetAttribute(TeleportTargetProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                writer.Write((int) TeleportTarget);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                // Read as an int right after the base data, matching the order used by
                // WriteToStream.
                TeleportTarget = (TeleportTarget) reader.ReadInt32();
            }
        }

        public override BaseTargetApply Clone()
        {
            TeleportApply cloned = base.Clone() as TeleportApply;
            cloned.TeleportTarget = TeleportTarget;

            return cloned;
        }

        #endregion
    }
}
