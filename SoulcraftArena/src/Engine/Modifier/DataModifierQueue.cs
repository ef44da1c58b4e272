using System.Collections.Generic;

namespace SoulcraftArena.Engine.Modifier
{
	/// <summary>
	/// Modifiers collected during a tick, applied in the order they were added.
	/// </summary>
	public class DataModifierQueue<T>
	{
		#region Properties
		public List<DataModifier<T>> Queue { get; private set; }
		#endregion

		#region Constructor
		public DataModifierQueue()
		{
			Queue = new List<DataModifier<T>>();
		}
		#endregion

		#region Methods
		public void Add(DataModifier<T> modifier)
		{
			Queue.Add(modifier);
		}

		/// <summary>Runs data through every queued modifier; the queue stays until ClearQueue.</summary>
		public T GetModifiedData(T data)
		{
			foreach (DataModifier<T> modifier in Queue)
			{
				data = modifier.Modify(data);
			}
			return data;
		}

		public void ClearQueue()
		{
			Queue.Clear();
		}
		#endregion
	}
}
