/*
 * Abstract base for the typed values that a buff condition compares against. Subclasses supply
 * Fulfills and add their own Value to XML, to network streams and to clones. Identifiers are not
 * used: SetIdentifier ignores its argument and GetIdentifier returns -1. The base save creates
 * only the keyword node that subclasses then fill in, and its load and stream methods do nothing.
 */
using SoulcraftArena.Helpers;
using System;
using System.IO;
using Delta.Utilities.Xml;
using Delta.Utilities;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public abstract class BaseBuffConditionValue : IXmlSavable, ICloneable<BaseBuffConditionValue>, INetworkData
    {
        public const string BuffConditionValueKeyword = "BuffConditionValue";

        public abstract bool Fulfills<T>(T value, SoulcraftArena.Components.CheckType checkType);

        public void SetIdentifier(int identifier)
        {
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        // Saving & Loading

        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            return info.SaveToXml(parentNode, BaseBuffConditionValue.BuffConditionValueKeyword, this);
        }

        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
        }

        // Cloning

        public virtual BaseBuffConditionValue Clone()
        {
            // Creates a blank instance of the runtime subclass, so each subclass needs a public
            // parameterless constructor; the subclasses then copy their Value onto it.
            return Activator.CreateInstance(this.GetType()) as BaseBuffConditionValue;
        }

        // Networking

        public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
        }

        public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
        }
    }
}
