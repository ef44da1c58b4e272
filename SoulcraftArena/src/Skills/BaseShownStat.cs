using System;
using Delta.Utilities.Xml;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.I18n;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Base for stats shown in a skill tooltip. Both value getters return "-", so a subclass must
    /// override them to show anything.
    /// </summary>
    public class BaseShownStat : IXmlSavable, INetworkData, ICloneable<BaseShownStat>
    {
        public const string ShownStatKeyword = "ShownStat";

        public ActiveSkill ParentSkill { get; set; }
        public virtual string ShownName { get { return ""; } }
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BaseShownStat()
        {
            
        }

        /// <summary>
        /// Returns a formatted preview of the shown value at skill level 1. If no parent skill is set, the preformatted value should not be returned and the correct
        /// preview should be created in this implementation. If there is a parent skill set, the shown value is most likely fine as well.
        /// </summary>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="playerLevel">The skilled unit's level.</param>
        /// <returns>Returns the shown preview.</returns>
        public virtual string GetPreformattedValue(int skillLevel, int playerLevel)
        {
            // No effect shown without parent skill.
            return "-";
        }

        /// <summary>
        /// Returns the shown value for the specified skill level.
        /// </summary>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="playerLevel">The skilled unit's level.</param>
        /// <returns>Returns the shown value.</returns>
        public virtual string GetShownValue(int skillLevel, int playerLevel)
        {
            // No effect shown without parent skill.
            return "-";
        }

        /// <summary>
        /// Stats have no network identity, so identifiers are ignored and GetIdentifier always
        /// returns -1.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
            // This is no network object
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // This is no network object
            return -1;
        }

        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Only the element is written here; subclasses append their own attributes to the node
            // this returns.
            return info.SaveToXml(parentNode, ShownStatKeyword, this);
        }

        /// <summary>
        /// Load and stream methods are empty, so the base type carries no data of its own.
        /// </summary>
        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            
        }

        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            
        }

        /// <summary>
        /// A new instance of the runtime type is created through its parameterless constructor, so
        /// every subclass needs one. Subclasses copy their own fields onto this instance.
        /// </summary>
        public virtual BaseShownStat Clone()
        {
            return (BaseShownStat)Activator.CreateInstance(this.GetType());
        }
    }
}
