using System;
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Represents the input requirements to activate the skill.
    /// </summary>
    public class InputInfo : IXmlSavable, INetworkData
    {
        #region Constants
        /// <summary>
        /// The child node name SkillAction looks up when loading this input info.
        /// </summary>
        public const string SkillInputInfoKeyword = "SkillInputInfo";
        private const string InputValueListProperty = "InputValueList";                
        private const string TypeProperty = "Type";
        #endregion

        #region Fields
        private IList<InputValue> inputValueList;
        #endregion

        #region Properties
        /// <summary>
        /// The type of input requirement.
        /// </summary>
        public InputType Type { get; set; }
        /// <summary>
        /// The input properies associated with the skill.
        /// </summary>
        public InputProperties InputProperties { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public InputInfo()
        {
            // InputProperties is filled from inputValueList when loading. A fresh instance has an
            // empty list and default properties.
            this.InputProperties = new InputProperties();
            this.inputValueList = new List<InputValue>();
            this.Type = InputType.IsPressed;
        }
        #endregion

        #region IXmlSavable Members
        /// <summary>
        /// Sets the identifier as an identifiable object.
        /// </summary>
        /// <param name="identifier">The unique identifier.</param>
        public void SetIdentifier(int identifier)
        {
        }
        /// <summary>
        /// Returns the identifier this input info has.
        /// </summary>
        /// <param name="tellIfIdentifierNeeded">Tells if an identifier is required.</param>
        /// <returns>The identifier</returns>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }
        /// <summary>
        /// Saves this object to a corresponding xml node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">The xml info.</param>
        /// <returns>The generated xml node.</returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml<InputInfo>(parentNode, SkillInputInfoKeyword, this);

            if (info.Mode == LoadSaveMode.Save)
            {
                node.AddAttribute(InputInfo.TypeProperty, this.Type.ToString());
                if (this.inputValueList != null)
                {
                    info.ListToXml<InputValue>(node, InputInfo.InputValueListProperty, this.inputValueList);
                }
            }

            return node;
        }

        /// <summary>
        /// Loads this object from the corresponding xml node.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <param name="info">The xml info.</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == LoadSaveMode.Save)
            {
                // The type is stored by enum name. Renaming an InputType member breaks files saved
                // with the old name.
                this.Type = (InputType)Enum.Parse(typeof(InputType), node.GetAttribute(InputInfo.TypeProperty, false));
                this.inputValueList = info.ListFromXml<InputValue>(node, InputInfo.InputValueListProperty);
                // Loaded values are added to the existing InputProperties without clearing them,
                // so a second load on the same instance keeps values from the first where they are
                // not overwritten.
                foreach (InputValue inputValue in this.inputValueList)
                {
                    this.InputProperties.SetValue(inputValue.Type, inputValue.Value);
                }
            }
        }
        #endregion

        #region INetworkData Members
        /// <summary>
        /// Writes this object to stream.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
            {
                // Over the stream the type is sent as its int value, so reordering InputType
                // members changes the meaning of stored or sent data.
                writer.Write((int)this.Type);
                ObjectHelper.ListToStream(writer, mode, this.inputValueList);
            }
        }

        /// <summary>
        /// Reads this object from stream.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
            {
                // Must mirror WriteToStream: the type as int first, then the value list.
                this.Type = (InputType)reader.ReadInt32();
                this.inputValueList = ObjectHelper.ListFromStream<InputValue>(reader, mode);
                foreach (InputValue inputValue in this.inputValueList)
                {
                    this.InputProperties.SetValue(inputValue.Type, inputValue.Value);
                }
            }
        }
        #endregion
    }
}
