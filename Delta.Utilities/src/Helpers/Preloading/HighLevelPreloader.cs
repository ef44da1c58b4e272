using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Engine;

namespace Delta.Utilities.Helpers
{
	/// <summary>
	/// Goes through the items of the high-level preload data (the objects in its public collections) one at
	/// a time and lets each item that has a GetPreloadData(LowLevelPreloadData) method add its content to
	/// the low-level data. Other items (types, names) are only counted; creating them is the engine's job.
	/// </summary>
	public class HighLevelPreloader
	{
		#region Fields
		private readonly List<object> items = new List<object>();
		#endregion

		#region Properties
		/// <summary>The low-level data the items fill; the LowLevelPreloader works through it next.</summary>
		public LowLevelPreloadData LowLevelPreloadData { get; private set; }

		public int TotalIndex { get; private set; }

		public int TotalCount
		{
			get
			{
				return items.Count;
			}
		}

		public bool PreloadFinished
		{
			get
			{
				return TotalIndex >= items.Count;
			}
		}
		#endregion

		#region Constructors
		public HighLevelPreloader(BasePreloadData highLevelData, LowLevelPreloadData lowLevelData)
		{
			LowLevelPreloadData = lowLevelData;
			foreach (FieldInfo field in highLevelData.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				IEnumerable collection = field.GetValue(highLevelData) as IEnumerable;
				if (collection != null && !(collection is string))
				{
					foreach (object item in collection)
					{
						items.Add(item);
					}
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>Lets the next item add its content to the low-level data.</summary>
		public void PreloadNext()
		{
			if (PreloadFinished)
			{
				return;
			}
			object item = items[TotalIndex++];
			MethodInfo getPreloadData = item.GetType().GetMethod("GetPreloadData", new[] { typeof(LowLevelPreloadData) });
			if (getPreloadData != null)
			{
				getPreloadData.Invoke(item, new object[] { LowLevelPreloadData });
			}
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
