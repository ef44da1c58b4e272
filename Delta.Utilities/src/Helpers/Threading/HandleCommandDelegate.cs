namespace Delta.Utilities.Helpers.Threading
{
	/// <summary>Handles one command taken from a CommandQueue.</summary>
	public delegate void HandleCommandDelegate<T>(Command<T> command);
}
