/*
 * Pays souls to a player when applied to a unit. Apply scans the unit's level for a player on the
 * same team and hands the level's game-mode distributor one soul item worth the base lane-creep
 * amount plus the unit's DropSouls stat. The remaining members copy the UseSoulsOfCaster parameter
 * through XML, the socket stream and Clone.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level.Distribution;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Components
{
    public class GainSoulsApply : BaseTargetApply
    {
        /// <summary>
        /// Saved to and loaded from XML under the keyword "UseSoulsOfUser", not under the
        /// property's own name.
        /// </summary>
        public ParameterBoolean UseSoulsOfCaster { get; set; }
        private string UseSoulsOfCasterKeyword ="UseSoulsOfUser";

        /// <summary>
        /// Guard flag for the scan in Apply; once set, later entities in the same scan are skipped.
        /// </summary>
        private bool AddedSouls { get; set; }

        public GainSoulsApply()
        {
            UseSoulsOfCaster = new ParameterBoolean();
        }

        public override void Apply(BaseUnit unit)
        {
            AddedSouls = false;
            unit.ParentLevel.ForEachEntity(delegate(BaseEntity entity)
            {
                // AddedSouls is reset on each Apply, so each application pays out once
                // and only to the first matching player found.
                if (!AddedSouls)
                {
                    BasePlayer player = entity as BasePlayer;
                    if (player != null && unit.Team == player.Team)
                    {
                        AddedSouls = true;

                        // Amount is BaseLaneCreepSoul plus the unit's DropSouls stat; for example
                        // a base of 10 and a DropSouls stat of 5 give 15 souls from the unit to
                        // the player.
                        unit.ParentLevel.GameMode.Distributor.Distribute(new SoulDistributionItem(unit,
                                                                        player,
                                                                        unit.ParentLevel.GameMode.BaseLaneCreepSoul + unit.StatProperties.GetStat(StatType.DropSouls)));
                    }
                }
                return true;
            });
        }

        #region XML

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode result = base.SaveToXml(parentNode, info);

            result.AddAttribute(UseSoulsOfCasterKeyword, UseSoulsOfCaster.ToString());

            return result;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            UseSoulsOfCaster = ParameterBoolean.Parse(node.GetAttribute(UseSoulsOfCasterKeyword, false));
        }

        #endregion

        #region Socket

        /// <summary>
        /// The parameter is written only in Full mode, and ReadFromStream reads it back only in
        /// Full mode, so both sides must use the same mode to keep the stream aligned.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Full)
            {
                UseSoulsOfCaster.WriteToStream(writer, mode);
            }
        }
        
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Full)
            {
                UseSoulsOfCaster.ReadFromStream(reader, mode);
            }
        }

        #endregion

        #region clone

        public override BaseTargetApply Clone()
        {
            // The base Clone is expected to produce a GainSoulsApply, because the cast result is
            // used without a null check.
            GainSoulsApply result = base.Clone() as GainSoulsApply;

            // The parameter object is cloned, so the copy and the original can be changed
            // independently.
            result.UseSoulsOfCaster = this.UseSoulsOfCaster.Clone() as ParameterBoolean;

            return result;
        }

        #endregion

    }
}
