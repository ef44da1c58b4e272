using System;
using System.Collections.ObjectModel;

namespace Delta.Utilities.Datatypes
{
	/// <summary>A list that tells its listeners about every item added.</summary>
	public class EventList<T> : Collection<T>
	{
		/// <summary>Raised after an item was added (by Add or Insert).</summary>
		public event Action<T> ItemAddedEvent;

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			if (ItemAddedEvent != null)
			{
				ItemAddedEvent(item);
			}
		}
	}
}
