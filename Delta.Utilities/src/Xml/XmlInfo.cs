using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Utilities.Helpers;

namespace Delta.Utilities.Xml
{
	/// <summary>
	/// Context of one XML load or save: file version and mode, the concrete types of saved objects,
	/// references between objects by identifier, and work deferred until the whole file is done.
	/// </summary>
	public class XmlInfo
	{
		#region Constants
		/// <summary>Attributes the library writes; the game's own attribute names never start with "Xml".</summary>
		private const string VersionAttribute = "XmlVersion";
		private const string ModeAttribute = "XmlMode";
		private const string TypeAttribute = "XmlType";
		private const string IdAttribute = "XmlId";
		private const string ReferenceKeyword = "Reference";
		#endregion

		#region Fields
		private readonly List<Action<XmlInfo>> finishedCallbacks = new List<Action<XmlInfo>>();
		private readonly Dictionary<int, IXmlSavable> loadedObjects = new Dictionary<int, IXmlSavable>();
		private int lastIdentifier;
		/// <summary>Format version of the file (0 if it stores none).</summary>
		private int version;
		#endregion

		#region Properties
		public LoadSaveMode Mode { get; set; }
		#endregion

		#region Constructors
		/// <summary>For loading: takes version and mode from the node (or the nearest parent that stores them).</summary>
		public XmlInfo(XmlNode rootNode)
		{
			for (XmlNode node = rootNode; node != null; node = node.Parent)
			{
				string versionText = node.GetAttribute(VersionAttribute, false);
				if (versionText.Length > 0)
				{
					version = int.Parse(versionText, CultureInfo.InvariantCulture);
					LoadSaveMode mode;
					Enum.TryParse(node.GetAttribute(ModeAttribute, false), out mode);
					Mode = mode;
					break;
				}
			}
		}

		/// <summary>For saving: stamps version and mode on the root node so loading gets them back.</summary>
		public XmlInfo(XmlNode rootNode, int xmlVersion, LoadSaveMode mode)
		{
			version = xmlVersion;
			Mode = mode;
			rootNode.AddAttribute(VersionAttribute, xmlVersion.ToString(CultureInfo.InvariantCulture));
			rootNode.AddAttribute(ModeAttribute, ((int)mode).ToString(CultureInfo.InvariantCulture));
		}
		#endregion

		#region Version
		/// <summary>True if the file is at this version or newer.</summary>
		public bool CheckVersion(int minVersion)
		{
			return version >= minVersion;
		}

		/// <summary>True if the file version lies within [minVersion, maxVersion].</summary>
		public bool CheckVersion(int minVersion, int maxVersion)
		{
			return version >= minVersion && version <= maxVersion;
		}
		#endregion

		#region Objects
		/// <summary>
		/// Creates the node of a saved object under parentNode, recording its concrete type and, if it can
		/// be referenced, a new identifier. The object then adds its attributes to the returned node.
		/// </summary>
		public XmlNode SaveToXml<T>(XmlNode parentNode, string keyword, T obj)
		{
			XmlNode node = parentNode.AddChild(keyword);
			node.AddAttribute(TypeAttribute, TypeHelper.GetTypeName(obj.GetType()));
			IXmlSavable savable = obj as IXmlSavable;
			if (savable != null && savable.GetIdentifier(true) != -1)
			{
				savable.SetIdentifier(++lastIdentifier);
				node.AddAttribute(IdAttribute, lastIdentifier.ToString(CultureInfo.InvariantCulture));
			}
			return node;
		}

		/// <summary>Creates an object of the type recorded in the node (else T) and loads it from the node.</summary>
		public T LoadFromXml<T>(XmlNode node)
		{
			if (node == null)
			{
				return default(T);
			}
			Type type = null;
			string typeName = node.GetAttribute(TypeAttribute, false);
			if (typeName.Length > 0)
			{
				type = Type.GetType(typeName);
			}
			if (type == null || !typeof(T).IsAssignableFrom(type))
			{
				type = typeof(T);
			}
			object obj = Activator.CreateInstance(type, true);
			IXmlSavable savable = obj as IXmlSavable;
			if (savable != null)
			{
				string id = node.GetAttribute(IdAttribute, false);
				if (id.Length > 0)
				{
					int identifier = int.Parse(id, CultureInfo.InvariantCulture);
					savable.SetIdentifier(identifier);
					loadedObjects[identifier] = savable;
				}
				savable.LoadFromXml(node, this);
			}
			return (T)obj;
		}

		/// <summary>Saves every item (IXmlSavable) under a new child node named listName; a null list saves nothing.</summary>
		public XmlNode ListToXml<T>(XmlNode parentNode, string listName, IEnumerable<T> list)
		{
			if (list == null)
			{
				return null;
			}
			XmlNode listNode = parentNode.AddChild(listName);
			foreach (T item in list)
			{
				((IXmlSavable)item).SaveToXml(listNode, this);
			}
			return listNode;
		}

		/// <summary>Loads the items of the child node named listName; null if there is no such child.</summary>
		public IList<T> ListFromXml<T>(XmlNode parentNode, string listName)
		{
			XmlNode listNode = parentNode.GetChild(listName);
			if (listNode == null)
			{
				return null;
			}
			List<T> list = new List<T>();
			foreach (XmlNode itemNode in listNode.Children)
			{
				list.Add(LoadFromXml<T>(itemNode));
			}
			return list;
		}
		#endregion

		#region References
		/// <summary>Writes a child node named referenceName that refers to the object by its identifier.</summary>
		public XmlNode ReferenceToXml<T>(XmlNode parentNode, string referenceName, T obj) where T : IXmlSavable
		{
			XmlNode node = parentNode.AddChild(referenceName);
			node.AddAttribute(IdAttribute, obj.GetIdentifier(false).ToString(CultureInfo.InvariantCulture));
			return node;
		}

		/// <summary>The object loaded so far with the identifier in the node, or null.</summary>
		public T ReferenceFromXml<T>(XmlNode referenceNode) where T : class, IXmlSavable
		{
			int identifier;
			IXmlSavable obj;
			if (int.TryParse(referenceNode.GetAttribute(IdAttribute, false), NumberStyles.Integer,
				CultureInfo.InvariantCulture, out identifier) && loadedObjects.TryGetValue(identifier, out obj))
			{
				return obj as T;
			}
			return null;
		}

		/// <summary>Writes a child node named listName with one reference per object; a null list saves nothing.</summary>
		public XmlNode ReferenceListToXml<T>(XmlNode parentNode, string listName, IEnumerable<T> list) where T : IXmlSavable
		{
			if (list == null)
			{
				return null;
			}
			XmlNode listNode = parentNode.AddChild(listName);
			foreach (T item in list)
			{
				ReferenceToXml(listNode, ReferenceKeyword, item);
			}
			return listNode;
		}

		/// <summary>The referenced objects of the child node named listName (unresolved ones left out); null if no such child.</summary>
		public IList<T> ReferenceListFromXml<T>(XmlNode parentNode, string listName) where T : class, IXmlSavable
		{
			XmlNode listNode = parentNode.GetChild(listName);
			if (listNode == null)
			{
				return null;
			}
			List<T> list = new List<T>();
			foreach (XmlNode referenceNode in listNode.Children)
			{
				T obj = ReferenceFromXml<T>(referenceNode);
				if (obj != null)
				{
					list.Add(obj);
				}
			}
			return list;
		}
		#endregion

		#region Finishing
		/// <summary>Defers work (e.g. resolving references) until LoadSaveFinished.</summary>
		public void AddFinishedCallback(Action<XmlInfo> callback)
		{
			finishedCallbacks.Add(callback);
		}

		/// <summary>Runs the deferred work in the order added, including work added meanwhile, once.</summary>
		public void LoadSaveFinished()
		{
			for (int i = 0; i < finishedCallbacks.Count; i++)
			{
				finishedCallbacks[i](this);
			}
			finishedCallbacks.Clear();
		}
		#endregion
	}
}
