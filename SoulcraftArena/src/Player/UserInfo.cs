using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArena.Engine.AntiHack;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.Player;
using SoulcraftArena.Rewards;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena
{
	/// <summary>
	/// The signed-in account as the lobby server sends it: gold, level, medal, owned characters and
	/// equipment, unclaimed rewards, sale and rating state. Changes are announced on the next tick
	/// through UserInfoChangedEvent.
	/// </summary>
	public class UserInfo
	{
		#region Events
		public event Action UserInfoChangedEvent;
		#endregion

		#region Fields
		private bool updatePending;
		private DateTime doubleGoldDay;
		#endregion

		#region Properties
		public long UserId { get; set; }

		public string DisplayName { get; set; }

		public SecureLong Gold { get; set; }

		public int AccountLevel { get; set; }

		public int AccountXP { get; set; }

		public MedalCategory Medal { get; set; }

		public int PercentToNextMedal { get; set; }

		public int Wins { get; set; }

		/// <summary>Votes bought with purchases; more than 5 make the game ad-free.</summary>
		public int Votes { get; set; }

		public int FinalVotes { get; set; }

		public bool IsEarlySupporter { get; set; }

		public bool OwnsEternityPack { get; set; }

		/// <summary>Percent off heroes during a hero sale; negative: gold added by the monthly ladder reset.</summary>
		public int SaleAmount { get; set; }

		public bool HasRated { get; set; }

		public int LastLevelRated { get; set; }

		public int LastVersionRated { get; set; }

		public IList<CharacterData> OwnedCharacters { get; private set; }

		public IList<UserEquipmentData> OwnedItems { get; private set; }

		public IList<UserEquipmentData> OwnedSkins { get; private set; }

		public IList<UserEquipmentData> OwnedTitans { get; private set; }

		public IList<BaseReward> UnclaimedRewards { get; private set; }
		#endregion

		#region Constructor
		public UserInfo()
		{
			DisplayName = "";
			OwnedCharacters = new List<CharacterData>();
			OwnedItems = new List<UserEquipmentData>();
			OwnedSkins = new List<UserEquipmentData>();
			OwnedTitans = new List<UserEquipmentData>();
			UnclaimedRewards = new List<BaseReward>();
		}
		#endregion

		#region Methods
		public bool IsHeroSale()
		{
			return SaleAmount > 0;
		}

		/// <summary>True on the UTC day the server named as double gold day.</summary>
		public bool IsDoubleGoldDay()
		{
			return doubleGoldDay == DateTime.UtcNow.Date;
		}

		public CharacterData GetOwnedCharacter(int characterId)
		{
			foreach (CharacterData character in OwnedCharacters)
			{
				if (character.CharacterId == characterId)
				{
					return character;
				}
			}
			return null;
		}

		/// <summary>The character with this id, else the first owned one (null without characters).</summary>
		public CharacterData GetCharacterData(int characterId)
		{
			CharacterData character = GetOwnedCharacter(characterId);
			return character != null || OwnedCharacters.Count == 0 ? character : OwnedCharacters[0];
		}

		/// <summary>
		/// Sets the item's stacks to the most of any owned copy and its level from them: level 1
		/// when owned, one more for every (level + 1) * 3 / 2 further stacks; 0 when not owned.
		/// </summary>
		public void FillItemDataLevelAndStacks(ItemData item)
		{
			int stacks = -1;
			foreach (UserEquipmentData owned in OwnedItems)
			{
				if (owned.EquipmentId == item.Id && owned.Stacks > stacks)
				{
					stacks = owned.Stacks;
				}
			}
			item.TotalStacks = Math.Max(stacks, 0);
			item.CurrentLevel = stacks < 0 ? 0 : 1;
			if (stacks >= 0)
			{
				for (int remaining = stacks - 3; remaining >= 0; remaining -= (item.CurrentLevel + 1) * 3 / 2)
				{
					item.CurrentLevel++;
				}
			}
		}

		public void TriggerUserInfoChanged()
		{
			if (UserInfoChangedEvent != null)
			{
				UserInfoChangedEvent();
			}
		}

		/// <summary>Announces a change read from the server (called every tick by the root scene).</summary>
		public void CheckForPendingUpdate()
		{
			if (updatePending)
			{
				updatePending = false;
				TriggerUserInfoChanged();
			}
		}

		/// <summary>Reads the account as the lobby server sends it; the change is announced on the next tick.</summary>
		public void ReadFromStream(BinaryReader reader)
		{
			UserId = reader.ReadInt64();
			DisplayName = reader.ReadString();
			Gold = reader.ReadInt64();
			AccountLevel = reader.ReadInt32();
			AccountXP = reader.ReadInt32();
			Medal = (MedalCategory)reader.ReadByte();
			PercentToNextMedal = reader.ReadInt32();
			Wins = reader.ReadInt32();
			Votes = reader.ReadInt32();
			FinalVotes = reader.ReadInt32();
			IsEarlySupporter = reader.ReadBoolean();
			OwnsEternityPack = reader.ReadBoolean();
			SaleAmount = reader.ReadInt32();
			doubleGoldDay = new DateTime(reader.ReadInt64(), DateTimeKind.Utc).Date;
			HasRated = reader.ReadBoolean();
			LastLevelRated = reader.ReadInt32();
			LastVersionRated = reader.ReadInt32();
			OwnedCharacters = ObjectHelper.ListFromStream<CharacterData>(reader, ReadWriteMode.Full);
			OwnedItems = ObjectHelper.ListFromStream<UserEquipmentData>(reader, ReadWriteMode.Full);
			OwnedSkins = ObjectHelper.ListFromStream<UserEquipmentData>(reader, ReadWriteMode.Full);
			OwnedTitans = ObjectHelper.ListFromStream<UserEquipmentData>(reader, ReadWriteMode.Full);
			UnclaimedRewards = ObjectHelper.ListFromStream<BaseReward>(reader, ReadWriteMode.Full);
			updatePending = true;
		}
		#endregion
	}
}
