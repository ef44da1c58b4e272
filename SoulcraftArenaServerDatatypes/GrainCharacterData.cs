using System.Collections.Generic;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArenaServerDatatypes
{
	/// <summary>
	/// A character as the server's account store holds it, with its account's values, used to add a joining player.
	/// </summary>
	public class GrainCharacterData
	{
		public int CharacterId { get; set; }

		/// <summary>The hero (EquipmentData.Id) and what the character wears: skin and titan (null for none) and items.</summary>
		public int HeroEquipmentId { get; set; }

		public UserEquipmentData SkinUserEquipmentData { get; set; }

		public UserEquipmentData TitanUserEquipmentData { get; set; }

		public List<UserEquipmentData> ItemIdList { get; set; }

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
