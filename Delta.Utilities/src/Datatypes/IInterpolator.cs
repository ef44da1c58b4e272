namespace Delta.Utilities.Datatypes
{
	/// <summary>Blends two values of a type, as DataHistory needs it.</summary>
	public interface IInterpolator<T>
	{
		/// <summary>The value at amount (0 = from, 1 = to) on the way from one value to the other.</summary>
		T Interpolate(T from, T to, float amount);
	}
}
