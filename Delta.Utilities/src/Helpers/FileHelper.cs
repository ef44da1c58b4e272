using System.IO;

namespace Delta.Utilities.Helpers
{
	/// <summary>File access on this machine's file system.</summary>
	public static class FileHelper
	{
		#region Fields
		/// <summary>Set by the game once its data folder (the SD card folder on a phone) is known to exist.</summary>
		public static bool foundSdCard;
		#endregion

		#region Methods
		public static bool Exists(string filePath)
		{
			return File.Exists(filePath);
		}

		/// <summary>Opens the file in the given mode for reading and writing; Append opens for writing only.</summary>
		public static Stream Open(string filePath, FileMode mode)
		{
			string directory = Path.GetDirectoryName(filePath);
			if (!string.IsNullOrEmpty(directory) && mode != FileMode.Open && mode != FileMode.Truncate)
			{
				Directory.CreateDirectory(directory);
			}
			return new FileStream(filePath, mode, mode == FileMode.Append ? FileAccess.Write : FileAccess.ReadWrite);
		}

		/// <summary>Whole text of the file.</summary>
		public static string GetText(string filePath)
		{
			return File.ReadAllText(filePath);
		}

		/// <summary>File name of a path (either slash), optionally without its extension.</summary>
		public static string GetFilename(string filePath, bool cutExtension)
		{
			string name = filePath.Substring(filePath.LastIndexOfAny(new[] { '/', '\\' }) + 1);
			return cutExtension ? Path.GetFileNameWithoutExtension(name) : name;
		}

		/// <summary>The data folder path (the SD card folder on a phone), not checked or created.</summary>
		public static string GetUncheckedSdCardDataPath()
		{
			return DirectoryHelper.GetDataDirectoryPath();
		}
		#endregion
	}
}
