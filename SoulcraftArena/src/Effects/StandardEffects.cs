namespace SoulcraftArena.Effects
{
	/// <summary>The in-game messages the game shows, by purpose.</summary>
	public static class StandardEffects
	{
		/// <summary>The message shown while waiting for players (or for a connection).</summary>
		public static IngameMessageEffectParameters WaitingForPlayersEffect(string text)
		{
			return new IngameMessageEffectParameters { MessageText = text };
		}

		/// <summary>A short notice, such as a player joining.</summary>
		public static IngameMessageEffectParameters FastEffect(string text)
		{
			return new IngameMessageEffectParameters { MessageText = text };
		}
	}
}
