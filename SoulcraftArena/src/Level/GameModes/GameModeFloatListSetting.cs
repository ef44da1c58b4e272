/*
 * Stores one game-mode setting made of a list of floats, keyed by a GameModeFloatListProperties
 * name, in an XML node. Saving writes the enum name to the Type attribute and the list, turned
 * into text by ArrayHelper, to the Value attribute. Loading reverses both steps with the matching
 * ArrayHelper parser. The list is created in the constructor and refilled in place on load, so a
 * reference to Value taken before loading sees the loaded numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level.GameModes
{
    public class GameModeFloatListSetting : BaseGameModeSetting
    {
        #region Public Constructors

        public GameModeFloatListSetting()
        {
            Value = new List<float>();
        }

        #endregion

        #region Properties

        public GameModeFloatListProperties SettingValue { get; set; }
        public List<float> Value { get; set; }

        #endregion

        #region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var statNode = info.SaveToXml<GameModeFloatListSetting>(parentNode, SettingKeyword, this);
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            statNode.AddAttribute(StatTypeProperty, SettingValue.ToString());
            string valueString = ArrayHelper.ConvertArrayToString(Value.ToArray());
            statNode.AddAttribute(ValueProperty, valueString);

            return statNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            // Enum.Parse throws when the Type attribute names no member of
            // GameModeFloatListProperties.
            SettingValue =
                (GameModeFloatListProperties)Enum.Parse(typeof(GameModeFloatListProperties), node.GetAttribute(StatTypeProperty, false));
            string valueString = node.GetAttribute(ValueProperty, false);
            // Clearing before AddRange replaces the old contents instead of appending the loaded
            // numbers to them.
            Value.Clear();
            Value.AddRange(ArrayHelper.ConvertStringToFloatArray(valueString));
        }

        #endregion

        #region Fields

        public const string SettingKeyword = "Setting";
        public const string StatTypeProperty = "Type";
        public const string ValueProperty = "Value";

        #endregion
    }
}
