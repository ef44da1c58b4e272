/*
 * Targets one unit taken from the component properties by a configurable role, with Caster as the
 * default. FillUnitList runs the base filling and then adds that unit if it exists. The role is
 * saved to XML by enum name and sent over the socket as its integer value in Full mode.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;
using System;
using System.IO;

namespace SoulcraftArena.Components
{
    public class SpecificUnitTargetComponent : BaseTargetComponent
    {
        private const string UnitTypeProperty = "UnitType";

        /// <summary>
        /// Role used to look up the unit in the component properties.
        /// </summary>
        public ComponentUnitType UnitType { get; set; }

        #region constructor
        
        public SpecificUnitTargetComponent()
        {
            UnitType = ComponentUnitType.Caster;
        }

        #endregion

        #region Tick

        /// <summary>
        /// If no unit is set for the role, the list is left as the base filled it.
        /// </summary>
        protected override void FillUnitList()
        {
            base.FillUnitList();

            BaseUnit unit = ComponentProperties.GetUnit(UnitType);
            if (unit != null)
            {
                UnitList.Add(unit);
            }
        }

        #endregion

        #region XML

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode result = base.SaveToXml(parentNode, info);

            result.AddAttribute(SpecificUnitTargetComponent.UnitTypeProperty, this.UnitType.ToString());
            
            return result;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Enum.Parse throws if the attribute is not a ComponentUnitType name.
            this.UnitType = (ComponentUnitType)Enum.Parse(typeof(ComponentUnitType), node.GetAttribute(SpecificUnitTargetComponent.UnitTypeProperty));
        }

        #endregion

        #region Socket

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Full)
            {
                // Sent as the enum's integer value, so both ends must use the same enum numbering.
                writer.Write((Int32)UnitType);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Full)
            {
                UnitType = (ComponentUnitType)reader.ReadInt32();
            }
        }

        #endregion

        #region clone

        public override BaseComponent Clone()
        {
            SpecificUnitTargetComponent result = base.Clone() as SpecificUnitTargetComponent;

            result.UnitType = this.UnitType;

            return result;
        }

        #endregion

    }
}
