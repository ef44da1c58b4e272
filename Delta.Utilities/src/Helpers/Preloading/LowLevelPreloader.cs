using System.Collections.Generic;
using Delta.Utilities.Helpers.Preloading;

namespace Delta.Utilities.Helpers
{
	/// <summary>
	/// Goes through the recorded content entries one at a time (e.g. one per frame). Entries preloaded once
	/// are remembered until Clear, so later preloaders skip them. Loading the content itself is the engine's
	/// job; here each entry is only marked as preloaded.
	/// </summary>
	public class LowLevelPreloader
	{
		#region Fields
		private static readonly HashSet<KeyValuePair<string, string>> preloaded = new HashSet<KeyValuePair<string, string>>();
		private readonly List<KeyValuePair<string, string>> entries;
		#endregion

		#region Properties
		/// <summary>Entries handled so far.</summary>
		public int TotalIndex { get; private set; }

		/// <summary>Entries this preloader handles (those not preloaded before).</summary>
		public int TotalCount
		{
			get
			{
				return entries.Count;
			}
		}

		public bool PreloadFinished
		{
			get
			{
				return TotalIndex >= entries.Count;
			}
		}
		#endregion

		#region Constructors
		public LowLevelPreloader(BasePreloadData data)
		{
			lock (preloaded)
			{
				entries = new List<KeyValuePair<string, string>>(data.Entries);
				entries.RemoveAll(entry => preloaded.Contains(entry));
			}
		}
		#endregion

		#region Methods
		/// <summary>Forgets everything preloaded so far.</summary>
		public static void Clear()
		{
			lock (preloaded)
			{
				preloaded.Clear();
			}
		}

		/// <summary>Preloads the next entry, if any.</summary>
		public void PreloadNext()
		{
			if (PreloadFinished)
			{
				return;
			}
			lock (preloaded)
			{
				preloaded.Add(entries[TotalIndex]);
			}
			TotalIndex++;
		}

		public void PreloadAll()
		{
			while (!PreloadFinished)
			{
				PreloadNext();
			}
		}
		#endregion
	}
}
