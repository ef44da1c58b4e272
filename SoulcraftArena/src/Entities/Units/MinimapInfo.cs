using System;
using System.Globalization;
using Delta.UserInterface;
using Delta.UserInterface.Materials;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Encapsulates the <see cref="Size"/> and <see cref="Delta.UserInterface.Materials.Material"/> what determine how
    /// a unit is rendered on the minimap.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class MinimapInfo : IXmlSavable
    {
        #region Constants
        public const string MinimapInfoKeyword = "MinimapInfo";
        private const string MaterialNameProperty = "MaterialName";
        private const string SizeProperty = "Size";
        #endregion

        #region Fields
        private string materialName;
        private string borderMaterialName;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the <see cref="Delta.UserInterface.Materials.Material"/> that is used to render this unit.
        /// </summary>
        public Material Material { get; private set; }
        /// <summary>
        /// Gets the <see cref="Delta.UserInterface.Materials.Material"/> that is used to render the border of this unit.
        /// </summary>
        public Material BorderMaterial { get; private set; }
        /// <summary>
        /// Gets or sets the material name that is used to render this unit.
        /// </summary>
        public string MaterialName { get { return materialName; } set { materialName = value; if (materialName != String.Empty) Material = new Material(materialName); } }
        /// <summary>
        /// Gets or sets the material name that is used to render the border of this unit
        /// </summary>
        public string BorderMaterialName
        {
            get { return borderMaterialName; }
            set
            {
                borderMaterialName = value;
                // Same rule as MaterialName: an empty value leaves the old BorderMaterial in
                // place.
                if (borderMaterialName != String.Empty)
                    BorderMaterial = new Material(borderMaterialName);
            }
        }
        /// <summary>
        /// Gets or sets the size in convas coordinates how the <see cref="Material"/> and 
        /// <see cref="BorderMaterial"/> is rendered in.
        /// </summary>
        public Size Size { get; set; }
        #endregion

        #region Methods
        public void SetIdentifier(int identifier)
        {
            
        }

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// Saves the MinimapInfo to Xml
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, MinimapInfoKeyword, this);
            NumberFormatInfo f = CultureInfo.InvariantCulture.NumberFormat;
            // The border material name is not saved; loading always sets it to a fixed name.
            node.AddAttribute(MaterialNameProperty, MaterialName);
            node.AddAttribute(SizeProperty, Size.ToString());
            return node;
        }

        /// <summary>
        /// Load the MinimapInfo from an Xml file
        /// </summary>
        /// <param name="node">The Xml node to load the MinimapInfo from</param>
        /// <param name="info">Additional Xml information</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo f = CultureInfo.InvariantCulture.NumberFormat;
            MaterialName = node.GetAttribute(MaterialNameProperty, false);
            // Size is written with Size.ToString and must read back with Size.FromString.
            Size = Size.FromString(node.GetAttribute(SizeProperty, false));

            // Every minimap entry gets the same border material, whatever the XML holds.
            BorderMaterialName = "IngamebuttonClearMouseover";
        }
        #endregion
    }
}
