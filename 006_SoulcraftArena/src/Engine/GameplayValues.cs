using System.Collections.Generic;
using Delta.ContentSystem;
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
	}
}
