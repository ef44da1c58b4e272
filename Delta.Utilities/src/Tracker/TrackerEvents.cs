namespace Delta.Utilities.Tracker
{
	/// <summary>Events of the tracker itself, numbered like the game's event numbers (game start is 0).</summary>
	public enum TrackerEvents
	{
		StartGame = 0
	}
}
