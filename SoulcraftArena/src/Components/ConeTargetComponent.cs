/*
 * Narrows the inherited cone targeting to enemies and caps how many units it returns. The
 * constructor builds a team filter that drops allies and keeps enemies, plus a unit-count filter.
 * FillUnitList puts both filters at the front of the inherited filter list after the cone has been
 * filled. Only the cap's Count is saved: to the "MaxEnemies" XML attribute, to whole-class
 * streams, and into clones. The team filter's settings are fixed by the constructor and are never
 * stored.
 */
namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArenaServerDatatypes;
    using System.IO;

    public class ConeTargetComponent : NativeConeTargetComponent
    {
        #region Constants
        private const string MaxEnemiesProperty = "MaxEnemies";
        #endregion

        #region Private fields
        /// <summary>
        /// Its Count is the only per-instance setting this class adds to XML, streams and clones.
        /// </summary>
        private MaxUnitsFilter maxUnitFilter = null;
        /// <summary>
        /// Configured once in the constructor to keep only enemies.
        /// </summary>
        private TeamFilter teamFilter = null;
        #endregion

        public ConeTargetComponent()
        {
            this.maxUnitFilter = new MaxUnitsFilter();

            this.teamFilter = new TeamFilter();

            this.teamFilter.KeepAllies.Value = false;

            this.teamFilter.KeepEnemies.Value = true;
        }

        #region BaseComponent members
        /// <summary>
        /// Each filter is inserted only if it is missing, so repeated fills never add duplicates.
        /// The team filter is inserted at index 0 last, so it ends up ahead of the count filter.
        /// </summary>
        protected override void  FillUnitList()
        {
 	         base.FillUnitList();

             if (!this.FilterList.Contains(this.maxUnitFilter))
             {
                 this.FilterList.Insert(0, this.maxUnitFilter);
             }

             if (!this.FilterList.Contains(this.teamFilter))
             {
                 this.FilterList.Insert(0, this.teamFilter);
             }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            // The attribute name must match the one LoadFromXml reads.
            node.AddAttribute(MaxEnemiesProperty, this.maxUnitFilter.Count.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

#pragma warning disable 219
            System.Globalization.NumberFormatInfo format = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;
#pragma warning restore 219

            this.maxUnitFilter.Count = ParameterInteger.Parse(node.GetAttribute(MaxEnemiesProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Only whole-class streams carry the count, matching ReadFromStream.
            if (mode == ReadWriteMode.WholeClass)
            {
                this.maxUnitFilter.Count.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WholeClass)
            {
                this.maxUnitFilter.Count.ReadFromStream(reader, mode);
            }
        }

        public override BaseComponent Clone()
        {
            ConeTargetComponent clone = base.Clone() as ConeTargetComponent;

            // After the base copy, the clone's Count is replaced with a clone of this component's
            // Count.
            clone.maxUnitFilter.Count = this.maxUnitFilter.Count.Clone() as ParameterInteger;

            return clone;
        }
        #endregion
    }
}
