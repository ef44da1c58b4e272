/*
 * Wraps a single float so it can be stored as an XML node with one Value attribute, written and
 * parsed with invariant culture so that 1.5 is always written as "1.5", whatever the locale.
 */
using System.Globalization;

using Delta.Utilities.Xml;

namespace SoulcraftArena.Engine
{
    public class FloatWrapper : IXmlSavable
    {
        private const string FloatWrapperKeyword = "FloatWrapper";
        private const string ValueProperty = "Value";

        #region Properties
        public float Value { get; set; }
        #endregion


        #region Constructor
        public FloatWrapper()
        {
            Value = 0f;
        }
        #endregion

        #region Load / Save
        #region IXmlSavable Members

        public void SetIdentifier(int identifier)
        {
        }

        /// <summary>
        /// Returning -1 and ignoring SetIdentifier means the object carries no identifier of its
        /// own.
        /// </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml(parentNode, FloatWrapperKeyword, this);
            node.AddAttribute(ValueProperty, Value.ToString(CultureInfo.InvariantCulture.NumberFormat));

            return node;
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // float.Parse throws if the attribute text is not a number in invariant format.
            Value = float.Parse(node.GetAttribute(ValueProperty, false), CultureInfo.InvariantCulture.NumberFormat);
        }
        #endregion
        #endregion
    }
}
