using System.Collections.Generic;
using Delta.ContentSystem;
using Delta.ContentSystem.Xml;
using static Delta.Engine.Settings;
using Delta.Multimedia;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;

namespace SoulcraftArena.Engine {
	/// <summary>
	/// Lazily created single store of named defaults. Set overwrites existing names.
	/// </summary>
	public class GameplayValues {
		private static GameplayValues internalInstance;

		private Dictionary<string, object> defaultObjects;

		private static GameplayValues instance {
			get {
				if (internalInstance == null) {
					internalInstance = new GameplayValues();
				}
				return internalInstance;
			}
		}
		
		private GameplayValues() {
			defaultObjects = new Dictionary<string, object>();
		}
		
		/// <summary>
		/// Unknown names return null, so a stored null cannot be told apart from a missing name.
		/// </summary>
		public static object GetDefaultValueObject(string name) {
			object defaultValue;
			if (instance.defaultObjects.TryGetValue(name, out defaultValue)) {
				return defaultValue;
			}
			return null;
		}

		public static void SetDefaultValueObject(string name, object defaultValueObject) {
			instance.defaultObjects[name] = defaultValueObject;
		}

		/// <summary>
		/// Fills the store from the content GameplayValues: each child of its root is one default
		/// object (of the class its XmlType names), stored under the child's name.
		/// </summary>
		public static void Load() {
			XmlNode rootNode = new XmlContent("GameplayValues").XmlData;
			XmlInfo info = new XmlInfo(rootNode);
			foreach (XmlNode node in rootNode.Children) {
				SetDefaultValueObject(node.Name, info.LoadFromXml<object>(node));
			}
			info.LoadSaveFinished();
		}
	}
}
