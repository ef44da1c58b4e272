/*
 * When applied, activates a nested component using the owning component's properties. The unit
 * passed in is not used, so targets come only from those shared properties. The nested component
 * is saved as a child XML node, read back from the child named "Component", streamed through
 * ObjectHelper in Full mode, and cloned for copies.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ComponentApply : BaseTargetApply
    {
        public BaseComponent ComponentToApply { get; set; }

        public override void Apply(BaseUnit unit)
        {
            // ComponentToApply must be set here; Apply uses it without a null check.
            this.ComponentToApply.ComponentProperties = this.Component.ComponentProperties;
            this.ComponentToApply.Activate();
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode childNode = base.SaveToXml(parentNode, info);
            if (this.ComponentToApply != null)
            {
                this.ComponentToApply.SaveToXml(childNode, info);
            }
            return childNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            XmlNode childNode = node.GetChild("Component", false);

            if (childNode != null)
            {
                // When the child is missing, ComponentToApply keeps its current value.
                this.ComponentToApply = info.LoadFromXml<BaseComponent>(childNode);
            }
        }

        #region INetworkData Interface
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                // The nested component is written only in Full mode, matching ReadFromStream.
                ObjectHelper.WriteToStream(writer, mode, this.ComponentToApply);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                this.ComponentToApply = ObjectHelper.ReadFromStream<BaseComponent>(reader, mode);
            }
        }
        #endregion

        public override BaseTargetApply Clone()
        {
            ComponentApply compApply = base.Clone() as ComponentApply;
            // Unlike SaveToXml, Clone needs ComponentToApply to be set, because it clones it
            // without a null check.
            compApply.ComponentToApply = this.ComponentToApply.Clone();
            return compApply;
        }
    }
}
