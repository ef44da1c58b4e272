// Stand-in for the Delta engine's content system: the project ships no content, so a name comes back as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Helpers;

namespace Delta.ContentSystem
{
	/// <summary>
	/// Content by name, made once per type and name and then shared. What the project doesn't
	/// ship is made by the caller's blank factory (an object with that name and empty data).
	/// </summary>
	public static class ContentRegistry
	{
		private static readonly Dictionary<(Type, string), object> loaded = new Dictionary<(Type, string), object>();

		public static T Get<T>(string name, Func<string, T> createBlank) where T : class
		{
			lock (loaded)
			{
				if (loaded.TryGetValue((typeof(T), name ?? ""), out object content))
				{
					return (T)content;
				}
				T created = createBlank(name);
				loaded[(typeof(T), name ?? "")] = created;
				return created;
			}
		}

		public static void Clear<T>()
		{
			lock (loaded)
			{
				foreach (var key in new List<(Type, string)>(loaded.Keys))
				{
					if (key.Item1 == typeof(T))
					{
						loaded.Remove(key);
					}
				}
			}
		}

		/// <summary>Path of the content file for a name in the Content folder, or null when the project doesn't ship it.</summary>
		public static string FindFile(string name, string extension)
		{
			string path = Path.Combine(DirectoryHelper.GetBaseDirectory(), "Content", name + extension);
			return File.Exists(path) ? path : null;
		}
	}
}
