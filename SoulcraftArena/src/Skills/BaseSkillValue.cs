/*
 * Serves as a stateless base for skill values: it saves itself as a SkillValue element through
 * XmlInfo and reports -1 as its identifier, while its load and stream methods do nothing, so
 * subclasses add their own data by overriding them.
 */
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    public class BaseSkillValue : IXmlSavable, INetworkData
    {
        public const string SkillValueKeyword = "SkillValue";
        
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
            return info.SaveToXml(parentNode, SkillValueKeyword, this);
        }

        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            
        }

        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            
        }
    }
}
