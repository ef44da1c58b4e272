namespace Delta.Utilities.Helpers
{
	/// <summary>Render sections the Profiler can measure.</summary>
	public enum ProfileRenderType
	{
	}
}
