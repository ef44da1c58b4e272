/*
 * Describes one unit sound as a type plus a file name. It reads and writes these as two XML
 * attributes or as an int followed by a string in a binary stream, and adds the name to preload
 * data. The stream methods ignore the mode and must keep the same field order.
 */
using System;
using System.IO;
using Delta.Utilities;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Engine;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Contains definitions to load sounds for units
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class UnitSound : IXmlSavable, INetworkData, IPreloadable<LowLevelPreloadData>
    {
        #region Constants
        public const string UnitSoundKeyword = "Sound";

        private const string TypeProperty = "Type";
        private const string NameProperty = "Name";
        #endregion

        #region Properties
        /// <summary>
        /// Get or set the type of the sound to play.
        /// </summary>
        public UnitSoundType SoundType { get; set; }
        /// <summary>
        /// The file name of the sound to play
        /// </summary>
        public string Name { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// There is no identifier to store, so this does nothing.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
            
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // -1 is returned for every call.
            return -1;
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, UnitSoundKeyword, this);
            node.AddAttribute(TypeProperty, SoundType.ToString());
            node.AddAttribute(NameProperty, Name);
            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Enum.Parse throws if the attribute holds a name that is not a UnitSoundType member.
            SoundType = (UnitSoundType)Enum.Parse(typeof(UnitSoundType), node.GetAttribute(TypeProperty));
            Name = node.GetAttribute(NameProperty);
        }

        public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The mode is ignored; the int type followed by the string name must match
            // ReadFromStream's order exactly.
            writer.Write((int)SoundType);
            writer.Write(Name);
        }

        public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            SoundType = (UnitSoundType)reader.ReadInt32();
            Name = reader.ReadString();
        }

        public void GetPreloadData(LowLevelPreloadData data)
        {
            // Registers the sound file name so it can be loaded before play.
            data.AddSound(Name);
        }
        #endregion
    }
}
