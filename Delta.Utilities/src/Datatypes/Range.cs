namespace Delta.Utilities.Datatypes
{
	/// <summary>A value range from Start to End, e.g. for random particle values.</summary>
	public struct Range
	{
		public float Start;
		public float End;

		public Range(float start, float end)
		{
			Start = start;
			End = end;
		}
	}
}
