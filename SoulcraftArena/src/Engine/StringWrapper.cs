/*
 * Wraps a string so it can pass through the XML save system as a StringWrapper node holding a
 * Value attribute. It takes no identifier: SetIdentifier ignores its argument and GetIdentifier
 * returns -1.
 */
using Delta.Utilities.Xml;

namespace SoulcraftArena.Engine {
	public class StringWrapper : IXmlSavable {
		private const string StringWrapperKeyword = "StringWrapper";
		private const string ValueProperty = "Value";

		public string Value { get; set; }
		
		public StringWrapper() {
			Value = "";
		}
		
		public StringWrapper(string value) {
			Value = value;
		}
		
		public void SetIdentifier(int identifier) {
			
		}
		
		public int GetIdentifier(bool tellIfIdentifierNeeded) {
			return -1;
		}
		
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
			XmlNode node = info.SaveToXml<StringWrapper>(parentNode, StringWrapperKeyword, this);
			node.AddAttribute(ValueProperty, Value);
			return node;
		}
		
		public void LoadFromXml(XmlNode node, XmlInfo info) {
			Value = node.GetAttribute(ValueProperty, false);
		}
	}
}
