/*
 * Stores one game-mode setting made of a list of longs, keyed by a GameModeLongListProperties
 * name, in an XML node. The enum name goes into the Type attribute and the list, converted to text
 * by ArrayHelper, into the Value attribute. Loading reads both back, parsing the text with
 * ArrayHelper's long parser. The constructor creates the list once and loading refills that same
 * instance, so earlier references to Value see the loaded entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Level.GameModes
{
    public class GameModeLongListSetting : BaseGameModeSetting
    {
        #region Public Constructors

        public GameModeLongListSetting()
        {
            Value = new List<long>();
        }

        #endregion

        #region Properties

        public GameModeLongListProperties SettingValue { get; set; }
        public List<long> Value { get; set; }

        #endregion

        #region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var statNode = info.SaveToXml<GameModeLongListSetting>(parentNode, SettingKeyword, this);
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            statNode.AddAttribute(StatTypeProperty, SettingValue.ToString());
            string valueString = ArrayHelper.ConvertArrayToString(Value.ToArray());
            statNode.AddAttribute(ValueProperty, valueString);

            return statNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

            // Enum.Parse throws when the Type attribute holds a name that
            // GameModeLongListProperties does not declare.
            SettingValue =
                (GameModeLongListProperties)Enum.Parse(typeof(GameModeLongListProperties), node.GetAttribute(StatTypeProperty, false));
            string valueString = node.GetAttribute(ValueProperty, false);
            // Without this Clear, loading onto a list that already held values would append rather
            // than replace.
            Value.Clear();
            Value.AddRange(ArrayHelper.ConvertStringToLongArray(valueString));
        }

        #endregion

        #region Fields

        public const string SettingKeyword = "Setting";
        public const string StatTypeProperty = "Type";
        public const string ValueProperty = "Value";

        #endregion
    }
}
