using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArena.Equipment;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;

namespace SoulcraftArena.Player
{
	/// <summary>
	/// One character of an account: its hero, equipped skin, titan and items, its upgrades and hero
	/// experience. Comes from the lobby server and is sent with the player in a match.
	/// </summary>
	public class CharacterData : INetworkData
	{
		#region Constants
		/// <summary>Hero experience per hero level; buying XP buys this much, which allows one upgrade.</summary>
		private const int XpPerHeroLevel = 100;
		private const int GoldPer100Xp = 100;
		private const int GoldPerUpgradeLevel = 100;
		private const int GoldPerXpBoosterLevel = 100;
		#endregion

		#region Fields
		private HeroData heroData;
		#endregion

		#region Properties
		public int CharacterId { get; set; }

		public string CharacterName { get; set; }

		public string DisplayName { get; set; }

		public int HeroEquipmentId { get; set; }

		/// <summary>The hero with HeroEquipmentId (setting it sets the id).</summary>
		public HeroData HeroData
		{
			get
			{
				if (heroData == null || heroData.Id != HeroEquipmentId)
				{
					heroData = GetEquipment<HeroData>(HeroEquipmentId);
				}
				return heroData;
			}
			set
			{
				heroData = value;
				HeroEquipmentId = value != null ? value.Id : -1;
			}
		}

		public UserEquipmentData SkinUserEquipmentData { get; set; }

		public UserEquipmentData TitanUserEquipmentData { get; set; }

		/// <summary>The owned items equipped in the deck slots, in slot order.</summary>
		public IList<UserEquipmentData> ItemIdList { get; set; }

		public SkinData SkinData
		{
			get
			{
				return SkinUserEquipmentData != null ? GetEquipment<SkinData>(SkinUserEquipmentData.EquipmentId) : null;
			}
		}

		public TitanData TitanData
		{
			get
			{
				return GetEquipment<TitanData>(TitanUserEquipmentData != null ? TitanUserEquipmentData.EquipmentId : -1);
			}
		}

		/// <summary>The items of ItemIdList by slot; an unknown item leaves its slot null.</summary>
		public IList<ItemData> CharacterItemDeck
		{
			get
			{
				List<ItemData> deck = new List<ItemData>();
				foreach (UserEquipmentData item in ItemIdList)
				{
					deck.Add(GetEquipment<ItemData>(item.EquipmentId));
				}
				return deck;
			}
		}

		public bool IsOwned { get; set; }

		/// <summary>A hero that can't be played (neither owned nor free to try).</summary>
		public bool IsLocked { get; set; }

		/// <summary>When a hero that is not owned (free to try) expires, in UTC.</summary>
		public DateTime ExpireTime { get; set; }

		public int HeroXp { get; set; }

		public int DamageUpgraded { get; set; }

		public int HealthUpgraded { get; set; }

		public int SpeedUpgraded { get; set; }

		public int DeathCooldownUpgraded { get; set; }

		public int TitanCooldownUpgraded { get; set; }

		/// <summary>Percent of extra hero XP on top of 100%.</summary>
		public int CurrentXpBoosterLevel { get; set; }

		/// <summary>Set when the character was changed here and the lobby server still has to get it.</summary>
		public bool ServerUpdatePending { get; set; }

		/// <summary>Hero levels reached by experience (0 at the start).</summary>
		public int ReachedHeroLevel
		{
			get
			{
				return HeroXp / XpPerHeroLevel;
			}
		}

		public int HeroLevelDisplay
		{
			get
			{
				return ReachedHeroLevel + 1;
			}
		}

		public int NextHeroLevelPercentage
		{
			get
			{
				return HeroXp % XpPerHeroLevel * 100 / XpPerHeroLevel;
			}
		}

		/// <summary>Every hero level reached allows one upgrade.</summary>
		public int HeroUpgradesPossible
		{
			get
			{
				return Math.Max(0, ReachedHeroLevel - DamageUpgraded - HealthUpgraded - SpeedUpgraded -
					DeathCooldownUpgraded - TitanCooldownUpgraded);
			}
		}

		public string HeroLevelAfterNameIfAbove1
		{
			get
			{
				return HeroLevelDisplay > 1 ? " (" + HeroLevelDisplay + ")" : "";
			}
		}
		#endregion

		#region Constructor
		public CharacterData()
		{
			CharacterId = -1;
			HeroEquipmentId = -1;
			CharacterName = "";
			DisplayName = "";
			ItemIdList = new List<UserEquipmentData>();
		}
		#endregion

		#region Gold
		public static int GoldNeededForUpgradeLevel(int level)
		{
			return level * GoldPerUpgradeLevel;
		}

		public int GoldNeededForXpBoosterUpgrade()
		{
			return (CurrentXpBoosterLevel + 1) * GoldPerXpBoosterLevel;
		}

		public int GoldNeededFor100XPToAllowUpgrade()
		{
			return GoldPer100Xp;
		}
		#endregion

		#region Create
		/// <summary>A character for a match from the character store's data.</summary>
		public static CharacterData CreateFromGrainData(GrainCharacterData grainData)
		{
			return new CharacterData
			{
				CharacterId = grainData.CharacterId,
				HeroEquipmentId = grainData.HeroEquipmentId,
				SkinUserEquipmentData = grainData.SkinUserEquipmentData,
				TitanUserEquipmentData = grainData.TitanUserEquipmentData,
				ItemIdList = grainData.ItemIdList,
				CharacterName = grainData.DisplayName,
				DisplayName = grainData.DisplayName,
				IsOwned = true
			};
		}
		#endregion

		#region INetworkData
		/// <summary>PublicInfo writes what the player can change (hero, skin, titan, items); other modes all.</summary>
		public void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			writer.Write(CharacterId);
			writer.Write(HeroEquipmentId);
			WriteEquipment(writer, SkinUserEquipmentData);
			WriteEquipment(writer, TitanUserEquipmentData);
			writer.Write(ItemIdList.Count);
			foreach (UserEquipmentData item in ItemIdList)
			{
				item.WriteToStream(writer, ReadWriteMode.Full);
			}
			if (mode == ReadWriteMode.PublicInfo)
			{
				return;
			}
			writer.Write(CharacterName);
			writer.Write(DisplayName);
			writer.Write(IsOwned);
			writer.Write(IsLocked);
			writer.Write(ExpireTime.Ticks);
			writer.Write(HeroXp);
			writer.Write(DamageUpgraded);
			writer.Write(HealthUpgraded);
			writer.Write(SpeedUpgraded);
			writer.Write(DeathCooldownUpgraded);
			writer.Write(TitanCooldownUpgraded);
			writer.Write(CurrentXpBoosterLevel);
		}

		public void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			CharacterId = reader.ReadInt32();
			HeroEquipmentId = reader.ReadInt32();
			SkinUserEquipmentData = ReadEquipment(reader);
			TitanUserEquipmentData = ReadEquipment(reader);
			int count = reader.ReadInt32();
			ItemIdList = new List<UserEquipmentData>();
			for (int i = 0; i < count; i++)
			{
				UserEquipmentData item = new UserEquipmentData();
				item.ReadFromStream(reader, ReadWriteMode.Full);
				ItemIdList.Add(item);
			}
			if (mode == ReadWriteMode.PublicInfo)
			{
				return;
			}
			CharacterName = reader.ReadString();
			DisplayName = reader.ReadString();
			IsOwned = reader.ReadBoolean();
			IsLocked = reader.ReadBoolean();
			ExpireTime = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
			HeroXp = reader.ReadInt32();
			DamageUpgraded = reader.ReadInt32();
			HealthUpgraded = reader.ReadInt32();
			SpeedUpgraded = reader.ReadInt32();
			DeathCooldownUpgraded = reader.ReadInt32();
			TitanCooldownUpgraded = reader.ReadInt32();
			CurrentXpBoosterLevel = reader.ReadInt32();
		}

		private static void WriteEquipment(BinaryWriter writer, UserEquipmentData equipment)
		{
			writer.Write(equipment != null);
			if (equipment != null)
			{
				equipment.WriteToStream(writer, ReadWriteMode.Full);
			}
		}

		private static UserEquipmentData ReadEquipment(BinaryReader reader)
		{
			if (!reader.ReadBoolean())
			{
				return null;
			}
			UserEquipmentData equipment = new UserEquipmentData();
			equipment.ReadFromStream(reader, ReadWriteMode.Full);
			return equipment;
		}
		#endregion

		#region Helpers
		private static T GetEquipment<T>(int id) where T : BaseEquipmentData
		{
			return Program.RootScene != null && Program.RootScene.EquipmentManager != null ? Program.RootScene.EquipmentManager.Get<T>(id) : null;
		}
		#endregion
	}
}
