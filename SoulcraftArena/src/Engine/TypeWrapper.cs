/*
 * Wraps a Type for the XML save system, writing it as its full name plus assembly name, a form
 * Type.GetType can resolve on load. Like StringWrapper it takes no identifier.
 */
using System;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Engine {
	public class TypeWrapper : IXmlSavable {
		private const string TypeWrapperKeyword = "TypeWrapper";
		private const string ValueProperty = "Value";

		public Type Value { get; set; }

		public TypeWrapper()
			: this(null) {
		}

		public TypeWrapper(Type type) {
			Value = type;
		}

		public void SetIdentifier(int identifier) {

		}

		public int GetIdentifier(bool tellIfIdentifierNeeded) {
			return -1;
		}

		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
			XmlNode node = info.SaveToXml<TypeWrapper>(parentNode, TypeWrapperKeyword, this);
			// A null type writes no attribute; on load an empty value leaves Value unchanged, and
			// a name that cannot be resolved sets it to null.
			if (Value != null) {
				node.AddAttribute(ValueProperty, Value.FullName + "," + Value.Assembly.GetName().Name);
			}
			return node;
		}

		public void LoadFromXml(XmlNode node, XmlInfo info) {
			string value = node.GetAttribute(ValueProperty, false);
			if (value != "") {
				Value = Type.GetType(value);
			}
		}
	}
}
