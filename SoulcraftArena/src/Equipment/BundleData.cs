using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes.Equipment;
using Delta.UserInterface.I18n;
using SoulcraftArena.Helpers;
using Delta.Utilities.Helpers;
using System.Linq;

namespace SoulcraftArena.Equipment
{
    /// <summary>
    /// This class holds the info loaded from BundleEquipment.xml
    /// </summary>
    public class BundleData : IXmlSavable
    {
        /// <ordinal>0</ordinal>
        private const string NameLocaIdentifierProperty = "NameLocaIdentifier";

        /// <ordinal>0</ordinal>
        private const string BundleTileMaterialNameProperty = "TileMaterialName";
        /// <ordinal>0</ordinal>
        private const string BundleWideTileMaterialNameProperty = "WideTileMaterialName";
        /// <summary>
        /// Name of the bundle localized string.
        /// </summary>
        public string NameLocaIdentifier;
 
        /// <summary>
        /// Attribute names here must match BundleEquipment.xml, since LoadFromXml reads them by
        /// these names.
        /// </summary>
        private const string BundleDescriptionProperty = "Description";
        /// <summary>
        /// Description
        /// </summary>
        public string Description;

        /// <summary>
        /// Material name used as tile image in titan pics, in equipment screen.
        /// </summary>
        public string TileMaterialName;
        /// <summary>
        /// Material name used as wide tile image in titan pics, in equipment screen.
        /// </summary>
        public string WideTileMaterialName;
        /// <summary>
        /// Material name of bundle card icon.
        /// </summary>
        public string CardMaterialName;

        private const string BundleCardMaterialNameProperty = "CardMaterialName";

        /// <summary>
        /// Constructor
        /// </summary>
        public BundleData()
        {
            // Empty strings rather than null, so a bundle that is never loaded still holds usable
            // text.
            NameLocaIdentifier = "";
            Description = "";
            TileMaterialName = "";
            WideTileMaterialName = "";
            CardMaterialName = "";
        }

        /// <summary>
        /// Sets the identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public void SetIdentifier(int identifier)
        {}

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <param name="tellIfIdentifierNeeded">If set to <c>true</c> [tell if identifier needed].</param>
        /// <returns>The id of the silo. Or <c>-1</c></returns>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// Loads from XML.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The info.</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Whatever GetAttribute returns for a missing attribute replaces the empty default set
            // in the constructor.
            NameLocaIdentifier = node.GetAttribute(NameLocaIdentifierProperty, false);   
            Description = node.GetAttribute(BundleDescriptionProperty, false);
            TileMaterialName = node.GetAttribute(BundleTileMaterialNameProperty, false);
            WideTileMaterialName = node.GetAttribute(BundleWideTileMaterialNameProperty, false);
            CardMaterialName = node.GetAttribute(BundleCardMaterialNameProperty, false);
        }

        /// <summary>
        /// Saves to XML.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">The info.</param>
        /// <returns>
        /// The XmlNode to which the object has been saved.
        /// </returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Bundles are only read from XML; saving produces no node.
            return null;
        }
    }
}
