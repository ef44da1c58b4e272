namespace Delta.Utilities.Xml
{
	/// <summary>An object that can make a copy of itself.</summary>
	public interface ICloneable<T>
	{
		T Clone();
	}
}
