/*
 * Stores one game-mode setting made of a list of TypeWrapper entries, keyed by a
 * GameModeTypeListProperties name, in an XML node. The node is always created, but the Type
 * attribute and the list are written and read only when the XmlInfo mode is the default
 * LoadSaveMode. In any other mode, saving yields a bare node and loading changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Level.GameModes
{
    public class GameModeTypeListSetting : BaseGameModeSetting
    {
        #region Public Constructors

        public GameModeTypeListSetting()
        {
            Value = new List<TypeWrapper>();
        }

        #endregion

        #region Properties

        public GameModeTypeListProperties SettingValue { get; set; }
        public List<TypeWrapper> Value { get; set; }

        #endregion

        #region Public Methods

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var statNode = info.SaveToXml<GameModeTypeListSetting>(parentNode, SettingKeyword, this);

            if (info.Mode == default(LoadSaveMode))
            {
                NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;
                statNode.AddAttribute(StatTypeProperty, SettingValue.ToString());
                info.ListToXml(statNode, ValueProperty, Value);
            }

            return statNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            if (info.Mode == default(LoadSaveMode))
            {
                NumberFormatInfo nformat = CultureInfo.InvariantCulture.NumberFormat;

                SettingValue =
                    (GameModeTypeListProperties)Enum.Parse(typeof(GameModeTypeListProperties), node.GetAttribute(StatTypeProperty, false));

                // Unlike the numeric list settings, this replaces Value with a new list instance,
                // so references to the old list do not see the loaded entries. The cast requires
                // ListFromXml to return a List<TypeWrapper>.
                Value = (List<TypeWrapper>)info.ListFromXml<TypeWrapper>(node, ValueProperty);
            }
        }

        #endregion

        #region Fields

        public const string SettingKeyword = "Setting";
        public const string StatTypeProperty = "Type";
        public const string ValueProperty = "Value";

        #endregion
    }
}
