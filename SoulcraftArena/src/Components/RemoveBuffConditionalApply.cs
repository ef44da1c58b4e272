namespace SoulcraftArena.Components
{
    using System.Collections.Generic;
    using System.IO;
    using Delta.Utilities.Xml;
    using SoulcraftArena.AttributeModifiers;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    /// Removes the target's buffs which fulfill the specified conditions
    /// </summary>
    public class RemoveBuffConditionalApply : BaseTargetApply
    {
        private const string BuffConditionOperationListKeyword = "BuffConditionOperationList";

        /// <summary>
        /// Gets or sets the conditions to fulfill
        /// </summary>
        /// <value>
        /// The conditions to fulfill
        /// </value>
        public IList<BuffConditionOperation> ConditionOperationList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveBuffConditionalApply"/> class
        /// </summary>
        public RemoveBuffConditionalApply()
        {
            this.ConditionOperationList = new List<BuffConditionOperation>();
        }

        /// <summary>
        /// Applies the component to the selected targets
        /// </summary>
        /// <param name="unit">The target to which this component shall be applied</param>
        public override void Apply(BaseUnit unit)
        {
            // An empty or null list removes nothing, rather than matching every buff.
            if (this.ConditionOperationList != null && this.ConditionOperationList.Count > 0)
            {
                // Buffs are deactivated during enumeration of ActiveBuffs; this relies on
                // Deactivate not removing them from that collection while the loop runs.
                foreach (AttributeModifier attributeModifier in unit.ActiveBuffs)
                {
                    // Each buff is checked against the whole condition list.
                    if (attributeModifier.FulfillsConditions(this.ConditionOperationList))
                    {
                        attributeModifier.Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// Saves this object to a xml node
        /// </summary>
        /// <param name="parentNode">The parent node to save this component for</param>
        /// <param name="info">Additional information for the serialization process</param>
        /// <returns>The node to save this object to</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            // A null list writes no element at all, and loading replaces the list with whatever
            // ListFromXml returns for that node.
            if (this.ConditionOperationList != null)
            {
                info.ListToXml(node, BuffConditionOperationListKeyword, this.ConditionOperationList);
            }

            return node;
        }

        /// <summary>
        /// Loads this object from a XML node
        /// </summary>
        /// <param name="node">The node to load this component from</param>
        /// <param name="info">Additional information for the serialization process</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            this.ConditionOperationList = info.ListFromXml<BuffConditionOperation>(node, BuffConditionOperationListKeyword);
        }

        /// <summary>
        /// Serializes the object to a stream
        /// </summary>
        /// <param name="writer">The binary writer used for writing</param>
        /// <param name="mode">The ReadWriteMode, only serialize if it is in WriteToFile mode</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.WriteToFile)
            {
                // The list is written only in file mode, and ReadFromStream replaces the entire
                // list under the same condition.
                ObjectHelper.ListToStream(writer, mode, this.ConditionOperationList);
            }
        }

        /// <summary>
        /// Deserializes the object from a stream
        /// </summary>
        /// <param name="reader">The binary reader used for reading</param>
        /// <param name="mode">The ReadWriteMode, only deserialize if it is in WriteToFile mode</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.WriteToFile)
            {
                this.ConditionOperationList = ObjectHelper.ListFromStream<BuffConditionOperation>(reader, mode);
            }
        }

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public override BaseTargetApply Clone()
        {
            // The clone's list comes from base.Clone, and each operation is cloned and added to
            // it, so it has to start out empty and separate from the source, or entries are
            // duplicated or shared.
            var newObject = base.Clone() as RemoveBuffConditionalApply;

            if (this.ConditionOperationList != null)
            {
                foreach (BuffConditionOperation buffConditionOperation in this.ConditionOperationList)
                {
                    // Each operation is cloned so changes to the copy's conditions never reach the
                    // original.
                    newObject.ConditionOperationList.Add(buffConditionOperation.Clone());
                }
            }

            return newObject;
        }
    }
}
