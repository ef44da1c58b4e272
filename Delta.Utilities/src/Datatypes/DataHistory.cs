using System.Collections.Generic;

namespace Delta.Utilities.Datatypes
{
	/// <summary>
	/// The last values of something that changes once per tick (oldest first), so drawing between ticks can
	/// blend the last two.
	/// </summary>
	public class DataHistory<T>
	{
		#region Constants
		private const int DefaultCapacity = 10;
		#endregion

		#region Fields
		private readonly List<T> values = new List<T>();
		private readonly int capacity;
		private readonly IInterpolator<T> interpolator;
		#endregion

		#region Properties
		/// <summary>The value at that position (0 = oldest kept); default for a position not filled yet.</summary>
		public T this[int index]
		{
			get
			{
				return index >= 0 && index < values.Count ? values[index] : default(T);
			}
		}

		/// <summary>True if the last two values differ, i.e. interpolating between them moves.</summary>
		public bool HasChanges
		{
			get
			{
				return values.Count > 1 &&
					!EqualityComparer<T>.Default.Equals(values[values.Count - 2], values[values.Count - 1]);
			}
		}
		#endregion

		#region Constructors
		public DataHistory(IInterpolator<T> interpolator)
			: this(DefaultCapacity, interpolator)
		{
		}

		/// <summary>Keeps at most capacity values (at least 2).</summary>
		public DataHistory(int capacity, IInterpolator<T> interpolator)
		{
			this.capacity = capacity < 2 ? 2 : capacity;
			this.interpolator = interpolator;
		}
		#endregion

		#region Methods
		/// <summary>Adds the newest value, dropping the oldest when full.</summary>
		public void Add(T value)
		{
			if (values.Count == capacity)
			{
				values.RemoveAt(0);
			}
			values.Add(value);
		}

		public void Clear()
		{
			values.Clear();
		}

		/// <summary>
		/// Blends from the second newest to the newest value by amount (0..1, e.g. how far drawing is past
		/// the last tick). With one value that value, with none the default.
		/// </summary>
		public T Interpolate(float amount)
		{
			if (values.Count < 2)
			{
				return values.Count == 1 ? values[0] : default(T);
			}
			return interpolator.Interpolate(values[values.Count - 2], values[values.Count - 1], amount);
		}
		#endregion
	}
}
