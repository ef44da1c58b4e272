/*
 * Stores one on/off game-mode setting, a GameModeFlagProperties name with a bool, as an XML node.
 * Saving creates the node through XmlInfo and writes the enum name and the value as attributes,
 * and loading parses both back from those attributes.
 */
using System;
using System.Globalization;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level.GameModes
{
    public class GameModeFlagSetting : BaseGameModeSetting
    {
        #region Properties

        public GameModeFlagProperties SettingValue { get; set; }
        public bool Value { get; set; }

        #endregion

        #region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var statNode = info.SaveToXml<GameModeFlagSetting>(parentNode, SettingKeyword, this);
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            // The enum is stored by name, so Enum.Parse on load needs a name that still exists in
            // GameModeFlagProperties.
            statNode.AddAttribute(StatTypeProperty, SettingValue.ToString());
            statNode.AddAttribute(ValueProperty, Value.ToString(nformat));

            return statNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            SettingValue =
                (GameModeFlagProperties)Enum.Parse(typeof(GameModeFlagProperties), node.GetAttribute(StatTypeProperty, false));

            // bool.Parse accepts the True or False text that bool.ToString writes, ignoring case.
            Value = bool.Parse(node.GetAttribute(ValueProperty, false));
        }

        #endregion

        public const string SettingKeyword = "Setting";
        public const string StatTypeProperty = "Type";
        public const string ValueProperty = "Value";
    }
}
