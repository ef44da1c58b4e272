/*
 * Abstract base for weights that score a unit through Weight(BaseUnit) and carry one Factor
 * parameter. Factor is stored as an XML attribute on a node named by WeightKeyword and is written
 * to binary streams only in Full mode. Clone rebuilds the runtime subclass by reflection and
 * carries Factor over, so subclasses with more state must extend Clone, the XML methods and the
 * stream methods to keep it.
 */
using System;
using System.Globalization;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public abstract class BaseWeight : IXmlSavable, ICloneable<BaseWeight>, INetworkData
    {
        public const string WeightKeyword = "Weight";
        private const string FactorProperty = "Factor";

        public ComponentProperties ComponentProperties { get; set; }
        public ParameterValue Factor { get; set; }

        public BaseWeight()
        {
            this.Factor = new ParameterValue();
        }

        /// <summary>
        /// The argument is ignored, and GetIdentifier always answers -1, so weights carry no
        /// identifier of their own.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // info.SaveToXml creates the "Weight" child under parentNode, and Factor is added to
            // that child rather than to parentNode.
            XmlNode node = info.SaveToXml(parentNode, WeightKeyword, this);
            var nbrFormat = NumberFormatInfo.InvariantInfo;
            node.AddAttribute(FactorProperty, this.Factor.ToString());
            return node;
        }

        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            var nbrFormat = NumberFormatInfo.InvariantInfo;
            this.Factor = ParameterValue.Parse(node.GetAttribute(FactorProperty));
        }

        public virtual BaseWeight Clone()
        {
            // Activator.CreateInstance needs a public parameterless constructor on the concrete
            // subclass; without one, this throws.
            BaseWeight clone = (BaseWeight)Activator.CreateInstance(this.GetType());
            clone.Factor = this.Factor;
            return clone;
        }

        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Other modes write nothing here, so ReadFromStream must be called with the same mode
            // or the reader falls out of step.
            if (mode == ReadWriteMode.Full)
            {
                this.Factor.WriteToStream(writer, mode); //Write Factor
            }
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            if (mode == ReadWriteMode.Full)
            {
                this.Factor.ReadFromStream(reader, mode);
            }
        }

        /// <summary>
        /// Each subclass computes its score for the given unit here.
        /// </summary>
        public abstract float Weight(BaseUnit unit);
    }
}
