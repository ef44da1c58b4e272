// Stand-in for the Delta engine's Settings: the named settings and the Optional key/value store, kept in an XML
// file in the data folder by Save() and read back at the next start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace Delta.Engine
{
	public static class Settings
	{
		#region Fields
		private const string FileName = "Settings.xml";
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private static bool ignoreSettingsFile;
		#endregion

		#region Constructor
		static Settings()
		{
			Debug = new DebugSettings();
			Optional = new OptionalSettings();
			Load();
		}
		#endregion

		#region Properties
		public static DebugSettings Debug { get; private set; }

		/// <summary>Free key/value settings of the game, saved along with the named ones.</summary>
		public static OptionalSettings Optional { get; private set; }

		/// <summary>No settings file was read at start (first start, or the file is ignored).</summary>
		public static bool IsUncreated { get; private set; }

		/// <summary>When set, the settings file is neither read nor written and all settings start from their defaults.</summary>
		public static bool IgnoreSettingsFile
		{
			get { return ignoreSettingsFile; }
			set
			{
				if (value != ignoreSettingsFile)
				{
					ignoreSettingsFile = value;
					Load();
				}
			}
		}

		/// <summary>Websites can be shown (the window logs them).</summary>
		public static bool SupportsWebView { get { return true; } }

		public static string PlayerName { get { return Get("PlayerName", "Player"); } set { Set("PlayerName", value); } }
		public static string Language { get { return Get("Language", "English"); } set { Set("Language", value); } }
		public static bool IsFullscreen { get { return Get("IsFullscreen", false); } set { Set("IsFullscreen", value); } }
		public static bool ReduceInputLag { get { return Get("ReduceInputLag", false); } set { Set("ReduceInputLag", value); } }
		public static bool UseProfilePicture { get { return Get("UseProfilePicture", true); } set { Set("UseProfilePicture", value); } }
		public static bool UseAdvancedShaderFeatures { get { return Get("UseAdvancedShaderFeatures", false); } set { Set("UseAdvancedShaderFeatures", value); } }
		public static bool EnableAdvancedShaderFeatures { get { return Get("EnableAdvancedShaderFeatures", false); } set { Set("EnableAdvancedShaderFeatures", value); } }
		public static PlatformDepthBuffer DepthBuffer { get { return Get("DepthBuffer", PlatformDepthBuffer.Off); } set { Set("DepthBuffer", value); } }
		public static PlatformAntiAliasing AntiAliasing { get { return Get("AntiAliasing", PlatformAntiAliasing.Off); } set { Set("AntiAliasing", value); } }

		/// <summary>Window size in pixels.</summary>
		public static Size Resolution
		{
			get { return new Size(Get("ResolutionWidth", 1280f), Get("ResolutionHeight", 720f)); }
			set
			{
				Set("ResolutionWidth", value.Width);
				Set("ResolutionHeight", value.Height);
			}
		}
		#endregion

		#region Methods
		/// <summary>Writes the named and the optional settings to the settings file.</summary>
		public static void Save()
		{
			if (ignoreSettingsFile)
			{
				return;
			}
			XElement root = new XElement("Settings");
			foreach (KeyValuePair<string, string> pair in values)
			{
				root.Add(new XElement("Setting", new XAttribute("Name", pair.Key), pair.Value));
			}
			foreach (KeyValuePair<string, string> pair in Optional.values)
			{
				root.Add(new XElement("Optional", new XAttribute("Name", pair.Key), pair.Value));
			}
			root.Save(Path.Combine(DirectoryHelper.GetBaseDataDirectory(), FileName));
		}

		/// <summary>Starts from the defaults and reads the settings file unless it is ignored.</summary>
		private static void Load()
		{
			values.Clear();
			Optional.values.Clear();
			string filePath = Path.Combine(FileHelper.GetUncheckedSdCardDataPath(), FileName);
			IsUncreated = ignoreSettingsFile || !File.Exists(filePath);
			if (IsUncreated)
			{
				return;
			}
			foreach (XElement element in XElement.Load(filePath).Elements())
			{
				(element.Name == "Optional" ? Optional.values : values)[(string)element.Attribute("Name")] = element.Value;
			}
		}

		private static T Get<T>(string name, T defaultValue)
		{
			string text;
			if (!values.TryGetValue(name, out text))
			{
				return defaultValue;
			}
			return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), text)
				: (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
		}

		private static void Set<T>(string name, T value)
		{
			values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		#endregion
	}

	/// <summary>Engine module and frame settings; kept for this run only.</summary>
	public class DebugSettings
	{
		public bool IsSoundEnabled { get; set; } = true;
		public bool IsMusicEnabled { get; set; } = true;
		public bool IsVideoEnabled { get; set; } = true;
		public bool IsTouchEnabled { get; set; } = true;
		public string GraphicModule { get; set; } = "Empty";
		public string InputModule { get; set; } = "Empty";
		public string AudioModule { get; set; } = "Empty";
		public string VideoModule { get; set; } = "Empty";
		public string WindowModule { get; set; } = "Empty";

		/// <summary>Shortest tick and render frame in milliseconds; the loop waits out the rest of a frame.</summary>
		public int MinimumTickMillisecondsNumber { get; set; } = 16;
		public int MinimumRenderMillisecondsNumber { get; set; } = 16;
	}

	/// <summary>The game's own settings by name, saved with Settings.Save().</summary>
	public class OptionalSettings
	{
		internal readonly Dictionary<string, string> values = new Dictionary<string, string>();

		/// <summary>The stored value, or the given default when there is none.</summary>
		public string Get(string name, string defaultValue)
		{
			string value;
			return values.TryGetValue(name, out value) ? value : defaultValue;
		}

		public void Set(string name, string value)
		{
			values[name] = value;
		}
	}
}
