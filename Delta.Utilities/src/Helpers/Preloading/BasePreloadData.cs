using System.Collections.Generic;

namespace Delta.Utilities.Helpers.Preloading
{
	/// <summary>Records the names of the content to preload; each name is kept once, in the order added.</summary>
	public class BasePreloadData
	{
		#region Fields
		/// <summary>Every entry added, as (kind, name), without duplicates.</summary>
		private readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
		private readonly HashSet<KeyValuePair<string, string>> knownEntries = new HashSet<KeyValuePair<string, string>>();
		#endregion

		#region Properties
		/// <summary>The recorded (kind, name) entries in the order added.</summary>
		internal IList<KeyValuePair<string, string>> Entries
		{
			get
			{
				return entries;
			}
		}
		#endregion

		#region Methods
		public void AddSound(string soundName)
		{
			AddEntry("Sound", soundName);
		}

		public void AddUIMaterial(string materialName)
		{
			AddEntry("UIMaterial", materialName);
		}

		/// <summary>Records an entry of that kind; empty names and repeats are ignored.</summary>
		protected void AddEntry(string kind, string name)
		{
			KeyValuePair<string, string> entry = new KeyValuePair<string, string>(kind, name);
			if (!string.IsNullOrEmpty(name) && knownEntries.Add(entry))
			{
				entries.Add(entry);
			}
		}
		#endregion
	}
}
