using System;
using System.IO;

namespace Delta.Utilities.Helpers
{
	/// <summary>Folders of the application and of its data.</summary>
	public static class DirectoryHelper
	{
		#region Constants
		/// <summary>
		/// Environment variable naming the game's data folder (on a phone the SD card folder). It is
		/// the one place this folder is chosen; without it the folder is "DeltaData" in the user's home.
		/// </summary>
		public const string DataDirectoryVariable = "DELTA_DATA_DIRECTORY";
		#endregion

		#region Methods
		/// <summary>Folder the application runs from; its Content folder lies beneath it.</summary>
		public static string GetBaseDirectory()
		{
			return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
		}

		/// <summary>The data folder without creating or checking it.</summary>
		internal static string GetDataDirectoryPath()
		{
			string path = Environment.GetEnvironmentVariable(DataDirectoryVariable);
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "DeltaData");
			}
			return path;
		}

		/// <summary>The data folder for saves and downloads, created when missing.</summary>
		public static string GetBaseDataDirectory()
		{
			string path = GetDataDirectoryPath();
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>All files matching the pattern in the folder and its sub folders; none if the folder is missing.</summary>
		public static string[] GetFilesRecursive(string directory, string searchPattern)
		{
			// Either slash may separate folders in the given path.
			directory = directory.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
			if (!Directory.Exists(directory))
			{
				return new string[0];
			}
			return Directory.GetFiles(directory, searchPattern, SearchOption.AllDirectories);
		}
		#endregion
	}
}
