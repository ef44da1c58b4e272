// Stand-in for Mono.Android's Java.IO.File, on this machine's file system.
using System.IO;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string path;

		public File(string pathname) { path = pathname; }

		public string AbsolutePath { get { return Path.GetFullPath(path); } }

		public bool Exists() { return System.IO.File.Exists(path) || Directory.Exists(path); }

		// False when the directory is already there, as in Java.
		public bool Mkdirs()
		{
			if (Exists())
			{
				return false;
			}
			Directory.CreateDirectory(path);
			return true;
		}
	}
}
