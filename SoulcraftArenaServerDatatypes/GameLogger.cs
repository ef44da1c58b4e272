namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// Log channels of the game servers, passed to Log.Info as the level.
	/// </summary>
	public static class GameLogger
	{
		public enum NetworkLogChannel
		{
			General,
			GameState,
		}
	}
}
