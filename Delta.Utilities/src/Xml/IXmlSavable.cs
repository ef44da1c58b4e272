namespace Delta.Utilities.Xml
{
	/// <summary>An object that saves itself to and loads itself from an XmlNode through an XmlInfo.</summary>
	public interface IXmlSavable
	{
		/// <summary>Saves the object as a child of parentNode and returns its node.</summary>
		XmlNode SaveToXml(XmlNode parentNode, XmlInfo info);

		void LoadFromXml(XmlNode node, XmlInfo info);

		/// <summary>Sets the identifier other nodes use to reference this object.</summary>
		void SetIdentifier(int identifier);

		/// <summary>
		/// With tellIfIdentifierNeeded: any value but -1 if the object can be referenced; otherwise its
		/// identifier (-1 = none).
		/// </summary>
		int GetIdentifier(bool tellIfIdentifierNeeded);
	}
}
