namespace Delta.Utilities.Helpers
{
	/// <summary>Priority of a log message; the value is the Log level it is written at (higher = less important).</summary>
	public enum LogPriority
	{
		PriorityLow = 3,
	}
}
