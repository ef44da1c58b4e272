using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Delta.Utilities.Xml
{
	/// <summary>
	/// One XML element: a name, attributes in their order, child nodes and text. Loads and saves whole
	/// files or text snippets.
	/// </summary>
	public class XmlNode
	{
		#region Fields
		private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
		#endregion

		#region Properties
		public string Name { get; private set; }

		/// <summary>Text content of the node ("" when none).</summary>
		public string Value { get; private set; }

		public List<XmlNode> Children { get; private set; }

		/// <summary>The node this one was added to; null for a root.</summary>
		internal XmlNode Parent { get; private set; }
		#endregion

		#region Constructors
		/// <summary>isRootNode is what callers say of a file's root node; nothing here treats a root differently.</summary>
		public XmlNode(string name, bool isRootNode = false)
		{
			Name = name;
			Value = "";
			Children = new List<XmlNode>();
		}
		#endregion

		#region Attributes
		/// <summary>Value of the attribute; throws when the node has no such attribute.</summary>
		public string GetAttribute(string attributeName)
		{
			return GetAttribute(attributeName, true);
		}

		/// <summary>Value of the attribute; a missing attribute throws only if throwIfMissing, otherwise gives "".</summary>
		public string GetAttribute(string attributeName, bool throwIfMissing)
		{
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				if (attribute.Key == attributeName)
				{
					return attribute.Value;
				}
			}
			if (throwIfMissing)
			{
				throw new KeyNotFoundException("XmlNode '" + Name + "' has no attribute '" + attributeName + "'");
			}
			return "";
		}

		/// <summary>Sets the attribute, replacing an existing one of that name (null is stored as "").</summary>
		public void AddAttribute(string attributeName, string value)
		{
			KeyValuePair<string, string> attribute = new KeyValuePair<string, string>(attributeName, value ?? "");
			for (int i = 0; i < attributes.Count; i++)
			{
				if (attributes[i].Key == attributeName)
				{
					attributes[i] = attribute;
					return;
				}
			}
			attributes.Add(attribute);
		}
		#endregion

		#region Children
		/// <summary>First direct child of that name, or null.</summary>
		public XmlNode GetChild(string childName)
		{
			return GetChild(childName, false);
		}

		/// <summary>First child of that name, or null; searchSubChildren also looks below the direct children.</summary>
		public XmlNode GetChild(string childName, bool searchSubChildren)
		{
			foreach (XmlNode child in Children)
			{
				if (child.Name == childName)
				{
					return child;
				}
			}
			if (searchSubChildren)
			{
				foreach (XmlNode child in Children)
				{
					XmlNode found = child.GetChild(childName, true);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		/// <summary>All direct children of that name.</summary>
		public XmlNode[] GetAllChildren(string childName)
		{
			return Children.FindAll(child => child.Name == childName).ToArray();
		}

		/// <summary>Creates, appends and returns a new child node.</summary>
		public XmlNode AddChild(string childName)
		{
			return AddChild(new XmlNode(childName));
		}

		/// <summary>Appends the node (moving it from its old parent) and returns it.</summary>
		public XmlNode AddChild(XmlNode child)
		{
			if (child.Parent != null)
			{
				child.Parent.Children.Remove(child);
			}
			child.Parent = this;
			Children.Add(child);
			return child;
		}
		#endregion

		#region Load and Save
		/// <summary>Root node of the XML file, or null if the file is missing or no valid XML.</summary>
		public static XmlNode LoadFile(string filePath)
		{
			if (!File.Exists(filePath))
			{
				return null;
			}
			return LoadSnippet(File.ReadAllText(filePath));
		}

		/// <summary>Root node of the XML text, or null if the text is empty or no valid XML.</summary>
		public static XmlNode LoadSnippet(string xmlText)
		{
			if (string.IsNullOrWhiteSpace(xmlText))
			{
				return null;
			}
			try
			{
				return FromElement(XDocument.Parse(xmlText).Root);
			}
			catch (XmlException)
			{
				return null;
			}
		}

		/// <summary>Saves this node and everything below it as an XML file, creating its folder.</summary>
		public void Save(string filePath)
		{
			Save(filePath, false, true);
		}

		/// <summary>Saves this node as an XML file (indented, UTF-8).</summary>
		public void Save(string filePath, bool omitXmlDeclaration, bool createDirectory)
		{
			string directory = Path.GetDirectoryName(filePath);
			if (createDirectory && !string.IsNullOrEmpty(directory))
			{
				Directory.CreateDirectory(directory);
			}
			XmlWriterSettings settings = new XmlWriterSettings
			{
				Indent = true,
				OmitXmlDeclaration = omitXmlDeclaration,
				Encoding = new UTF8Encoding(false),
			};
			using (XmlWriter writer = XmlWriter.Create(filePath, settings))
			{
				ToElement().Save(writer);
			}
		}

		/// <summary>This node and everything below it as XML text.</summary>
		public override string ToString()
		{
			return ToElement().ToString();
		}

		private static XmlNode FromElement(XElement element)
		{
			XmlNode node = new XmlNode(element.Name.LocalName);
			StringBuilder text = new StringBuilder();
			foreach (XAttribute attribute in element.Attributes())
			{
				if (!attribute.IsNamespaceDeclaration)
				{
					node.attributes.Add(new KeyValuePair<string, string>(attribute.Name.LocalName, attribute.Value));
				}
			}
			foreach (XNode child in element.Nodes())
			{
				if (child is XElement)
				{
					node.AddChild(FromElement((XElement)child));
				}
				else if (child is XText)
				{
					text.Append(((XText)child).Value);
				}
			}
			node.Value = text.ToString();
			return node;
		}

		private XElement ToElement()
		{
			XElement element = new XElement(Name);
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				element.SetAttributeValue(attribute.Key, attribute.Value);
			}
			if (Value.Length > 0)
			{
				element.Add(new XText(Value));
			}
			foreach (XmlNode child in Children)
			{
				element.Add(child.ToElement());
			}
			return element;
		}
		#endregion
	}
}
