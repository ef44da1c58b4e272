namespace Delta.Utilities.Helpers
{
	/// <summary>Log levels as the ints that Log.Info takes (3 = show everything, see Log).</summary>
	public static class LogLevel
	{
		public const int Control = 3;
	}
}
