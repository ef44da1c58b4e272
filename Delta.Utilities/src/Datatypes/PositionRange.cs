namespace Delta.Utilities.Datatypes
{
	/// <summary>A range per axis, e.g. for a random spawn velocity.</summary>
	public class PositionRange
	{
		public Range X { get; set; }
		public Range Y { get; set; }
		public Range Z { get; set; }
	}
}
