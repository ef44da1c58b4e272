/*
 * Stores one numeric game-mode setting, a GameModeScaleProperties name with a float, as an XML
 * node. Its Type attribute holds the enum name and its Value attribute holds the number.
 */
using System;
using System.Globalization;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level.GameModes
{
    public class GameModeScaleSetting : BaseGameModeSetting
    {
        #region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var statNode = info.SaveToXml<GameModeScaleSetting>(parentNode, SettingKeyword, this);
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            statNode.AddAttribute(StatTypeProperty, SettingValue.ToString());
            // Writing with the invariant culture keeps the decimal point fixed, so 1.3 is stored
            // as 1.3 even where the machine culture uses a comma.
            statNode.AddAttribute(ValueProperty, Value.ToString(nformat));

            return statNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            SettingValue =
                (GameModeScaleProperties)Enum.Parse(typeof(GameModeScaleProperties), node.GetAttribute(StatTypeProperty, false));

            // Parsing with the same invariant format lets a value written on one machine load on a
            // machine with another culture.
            Value = float.Parse(node.GetAttribute(ValueProperty, false), nformat);
        }

        #endregion

        #region Properties

        public GameModeScaleProperties SettingValue { get; set; }
        public float Value { get; set; }

        #endregion

        public const string SettingKeyword = "Setting";
        public const string StatTypeProperty = "Type";
        public const string ValueProperty = "Value";
    }
}
