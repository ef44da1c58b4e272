// Stand-in for the Delta engine's XML content: read from the content folder, or a blank node of that name.
using Delta.Utilities.Xml;

namespace Delta.ContentSystem.Xml
{
	/// <summary>XML content by name; what the project doesn't ship is an empty root node of that name.</summary>
	public class XmlContent
	{
		public XmlContent(string name)
		{
			string path = ContentRegistry.FindFile(name, ".xml");
			XmlData = (path != null ? XmlNode.LoadFile(path) : null) ?? new XmlNode(name);
		}

		public XmlNode XmlData { get; private set; }
	}
}
