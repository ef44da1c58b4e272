namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// A character as the server's account store holds it, used to add a joining player.
	/// </summary>
	public class GrainCharacterData
	{
		public int CharacterId { get; set; }

		public string DisplayName { get; set; }

		public float MatchmakingSkill { get; set; }

		public int Gold { get; set; }

		public int VaultGold { get; set; }

		public int WinStreak { get; set; }

		public bool EarlySupporter { get; set; }

		public int LeaveCount { get; set; }

		/// <summary>Medal category as a number.</summary>
		public byte Medal { get; set; }
	}
}
