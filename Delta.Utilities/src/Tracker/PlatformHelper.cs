using System;

namespace Delta.Utilities.Tracker
{
	/// <summary>Numbered like the game's platforms (Undefined, Windows, Android, ...).</summary>
	public enum TrackerPlatform
	{
		Undefined,
		Windows,
		Android
	}

	/// <summary>The platform the game runs on.</summary>
	public class PlatformInfo
	{
		public TrackerPlatform Platform;
	}

	/// <summary>Finds out which platform the game runs on.</summary>
	public static class PlatformHelper
	{
		public static PlatformInfo GetPlatform()
		{
			return new PlatformInfo
			{
				Platform = OperatingSystem.IsAndroid() ? TrackerPlatform.Android : OperatingSystem.IsWindows() ? TrackerPlatform.Windows : TrackerPlatform.Undefined
			};
		}
	}
}
