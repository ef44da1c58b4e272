#region Using Statements

using System;

using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

using SoulcraftArena.Components;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff condition that checks a type.
    /// </summary>
    public class BuffConditionType : BaseBuffConditionValue
    {
        #region Constants

        private const string ValueProperty = "Value";

        #endregion

        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public Type Value
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks whether the condition is fulfilled.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="checkType">Type of the check.</param>
        /// <returns></returns>
        public override bool Fulfills<T>(T value, CheckType checkType)
        {
            // Matches only when a Type object is passed with an Equals check; an instance of that
            // type does not count.
            if (!(value is Type) || checkType != CheckType.Equals) return false;

            // Exact type identity, so a derived type does not match its base type.
            return (value as Type) == this.Value;
        }

        /// <summary>
        /// Save to xml
        /// </summary>
        /// <param name="parentNode">The node.</param>
        /// <param name="info">The XmlInfo.</param>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            // The name written here must be one that TypeHelper.GetTypeByName can resolve when
            // loading.
            node.AddAttribute(ValueProperty, TypeHelper.GetTypeName(Value));

            return node;
        }

        /// <summary>
        /// Handle data in XmlNode.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="info">The paths.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // No binary override exists here, so Value survives only XML round trips and Clone.
            Value = TypeHelper.GetTypeByName(node.GetAttribute(ValueProperty, false));
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override BaseBuffConditionValue Clone()
        {
            BuffConditionType clone = base.Clone() as BuffConditionType;
            clone.Value = Value;

            return clone;
        }

        #endregion

        #region Private Methods

        #endregion
    }
}
