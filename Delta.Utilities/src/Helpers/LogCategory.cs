namespace Delta.Utilities.Helpers
{
	/// <summary>Category a log message belongs to, each with its own log level (Log keeps 13 slots).</summary>
	public enum LogCategory
	{
		General,
		Default,
		CategoryDefault,
		Engine,
		Network,
		Multiplayer,
		Gameplay,
		GameMessage,
		CustomEvent,
		LoadingFailed,
		Golf
	}
}
