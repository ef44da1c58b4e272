using System;
using System.Globalization;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Encapsulates the size on the display of a <see cref="Hud"/>, wether separators are rendered,
    /// wether energy is displayed and what color it has.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class HealthBarInfo : IXmlSavable
    {
        #region Constants
        public const string HealthBarInfoKeyword = "HealthBarInfo";
        private const string HeightProperty = "Height";
        private const string SizeProperty = "Size";
        private const string SeperatorsProperty = "Seperators";
        private const string ViewEnergyProperty = "ViewEnergy";
        private const string PercentualEnergyHeightProperty = "PercentualEnergyHeight";
        private const string EnergyColorProperty = "EnergyColor";
        #endregion

        #region Properties
        /// <summary>
        /// Gets the height in world coordinates how high the <see cref="Hud"/> is above a units origin.
        /// </summary>
        public float Height { get; private set; }
        /// <summary>
        /// Gets or sets the <see cref="Delta.Utilities.Datatypes.Size"/> how big the entire <see cref="Hud"/> is.
        /// </summary>
        public Size Size { get; set; }
        /// <summary>
        /// Gets or sets wether separators are rendered on the <see cref="Hud"/>.
        /// </summary>
        public bool Separators { get; set; }
        /// <summary>
        /// Gets or sets wether the unit's energy should be displayed on the <see cref="Hud"/> or not.
        /// </summary>
        public bool ViewEnergy { get; set; }
        /// <summary>
        /// Gets or sets the height of the energy part of the <see cref="Hud"/> in percent to the total
        /// hight of the <see cref="Hud"/>.
        /// </summary>
        public float PercentualEnergyHeight { get; set; }
        /// <summary>
        /// Gets or sets the the color which is used to render the energy value of the <see cref="Hud"/>
        /// </summary>
        public Color EnergyColor { get; set; }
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
        /// Saves the HealthBarInfo to Xml
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, HealthBarInfoKeyword, this);
            NumberFormatInfo f = CultureInfo.InvariantCulture.NumberFormat;
            // Numbers are written with the invariant culture, so a saved file reads the same on
            // any device locale.
            node.AddAttribute(HeightProperty, Height.ToString(f));
            node.AddAttribute(SizeProperty, Size.ToString());
            // Booleans are written as "True" or "False", which bool.Parse reads back.
            node.AddAttribute(SeperatorsProperty, Separators.ToString());
            node.AddAttribute(ViewEnergyProperty, ViewEnergy.ToString());
            node.AddAttribute(PercentualEnergyHeightProperty, PercentualEnergyHeight.ToString(f));
            node.AddAttribute(EnergyColorProperty, EnergyColor.ToString());

            return node;
        }

        /// <summary>
        /// Load the HealthBarInfo from an Xml file
        /// </summary>
        /// <param name="node">The Xml node to load the HealthBarInfo from</param>
        /// <param name="info">Additional Xml information</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo f = CultureInfo.InvariantCulture.NumberFormat;
            // Only Height is read with the non-throwing overload; the other attributes are read
            // with the default GetAttribute overload.
            Height = Single.Parse(node.GetAttribute(HeightProperty, false), f);
            Size = Size.FromString(node.GetAttribute(SizeProperty));
            Separators = bool.Parse(node.GetAttribute(SeperatorsProperty));
            ViewEnergy = bool.Parse(node.GetAttribute(ViewEnergyProperty));
            PercentualEnergyHeight = Single.Parse(node.GetAttribute(PercentualEnergyHeightProperty), f);
            // Color is written with Color.ToString and must read back with Color.FromString.
            EnergyColor = Color.FromString(node.GetAttribute(EnergyColorProperty));
        }
        #endregion
    }
}
