namespace Delta.Utilities.Helpers
{
	/// <summary>Tick sections the Profiler can measure.</summary>
	public enum ProfileTickType
	{
		LogSpamming,
		String,
		PhysicEntity,
		Input
	}
}
