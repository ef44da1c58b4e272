// Stand-in for the game's lobby server (SCClient, port 5042): checks the login token, sends the equipment of the game's
// Content/EquipmentManager.xml, the shop's products and the account; sells for gold, equips, grants rewards, keeps the
// rating, tells who is online, and forms groups of two whose chat it relays. Store (real-money) purchases are refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Compression;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Network;
using SoulcraftArena.Player;
using SoulcraftArena.Rewards;
using SoulcraftArena.UI.Tiles;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;
using SoulcraftVersionInfo;

namespace Servers
{
	public class LobbyPart : BaseServer
	{
		public const int Port = 5042;
		/// <summary>The product that sells equipment has this id plus the equipment's id.</summary>
		public const int EquipmentProductIds = 1000;
		/// <summary>Item stacks in the reward that an item crate gives.</summary>
		public const int ItemCrateStacks = 3;
		/// <summary>Hero experience that product 52 buys (one hero level).</summary>
		private const int BoughtHeroXp = 100;

		private readonly List<EquipmentData> catalogue = new List<EquipmentData>();
		private readonly ProductManager shop = new ProductManager();
		/// <summary>The accounts with a live lobby connection; also locks the invitations and groups.</summary>
		private readonly Dictionary<ClientData, Account> online = new Dictionary<ClientData, Account>();
		private readonly HashSet<(long Inviter, long Invited)> invitations = new HashSet<(long, long)>();
		/// <summary>Each group member's group id and the other member.</summary>
		private readonly Dictionary<long, (int Id, long Other)> groups = new Dictionary<long, (int, long)>();
		private int lastGroupId;
		private readonly Random random = new Random();

		/// <summary>The game's equipment file, a copy of SoulcraftArena/Content beside this program.</summary>
		public static string GameEquipmentFile
		{
			get
			{
				return Path.Combine(DirectoryHelper.GetBaseDirectory(), "Content", EquipmentManager.EquipmentManagerFileName + ".xml");
			}
		}

		public LobbyPart() : this(GameEquipmentFile)
		{
		}

		/// <summary>Sells the equipment of the file, which it reads as the game's own EquipmentManager.Load does.</summary>
		public LobbyPart(string equipmentFile) : base(Port, SoulcraftVersion.ProtocolVersion, (byte)EnumHelper.GetCount<Messages>(), IPAddress.Loopback)
		{
			foreach (XElement entry in XDocument.Load(equipmentFile).Root.Element(EquipmentManager.EquipmentListKeyword).Elements())
			{
				catalogue.Add(new EquipmentData
				{
					Id = int.Parse(entry.Attribute(EquipmentManager.IdKeyword).Value),
					Type = Enum.Parse<EquipmentType>(entry.Attribute(EquipmentManager.TypeKeyworde).Value),
					Version = int.Parse(entry.Attribute(EquipmentManager.VersionKeyword).Value),
					SellGoldPrice = int.Parse(entry.Attribute(EquipmentManager.GoldKeyword).Value),
					XmlData = entry.Element(EquipmentManager.XmlDataKeyword).Elements().First().ToString(SaveOptions.DisableFormatting)
				});
			}

			// Real-money prices: heroes and bundles, titans and skins, the five gold packs, the three donations.
			double[] dollars = { 2.99, 1.99, 1.99, 4.99, 9.99, 19.99, 99.99, 0.99, 4.99, 9.99 };
			for (int package = 1; package <= dollars.Length; package++)
			{
				shop.AddNativePrice(new NativePricePackage(package, dollars[package - 1], 0));
			}
			foreach (EquipmentData equipment in catalogue.Where(e => e.Type == EquipmentType.Hero || e.Type == EquipmentType.Titan || e.Type == EquipmentType.Skin))
			{
				shop.AddProduct(new Product(EquipmentProductIds + equipment.Id, equipment.Type == EquipmentType.Hero ? 1 : 2,
					equipment.SellGoldPrice, PurchaseType.Equipment, equipment.Id, null, 0));
			}
			// Products 52-60 in the order of their purchase types; the gold prices are the game's rules at the first level.
			int[] goldPrices = { new CharacterData().GoldNeededFor100XPToAllowUpgrade(), CharacterData.GoldNeededForUpgradeLevel(1),
				CharacterData.GoldNeededForUpgradeLevel(1), CharacterData.GoldNeededForUpgradeLevel(1), CharacterData.GoldNeededForUpgradeLevel(1),
				CharacterData.GoldNeededForUpgradeLevel(1), new CharacterData().GoldNeededForXpBoosterUpgrade(), new ItemData().GoldNeededForUpgrade,
				SCClient.ItemCrateCostInGold };
			for (int index = 0; index < goldPrices.Length; index++)
			{
				shop.AddProduct(new Product(SCClient.Hero100XPFor50GoldProductId + index, 0, goldPrices[index], PurchaseType.HeroXPForGold + index, 0, null, 0));
			}
			// Gold packs (the gold grows by the bonus their tiles show: 0, 30, 60, 90, 150 %), a bundle and the donation page's
			// three donations with the votes it names.
			int[] goldPacks = { 43, 44, 45, 46, GoldPackTile.GoldPackFive100DollarsProductId };
			int[] gold = { 200, 650, 1600, 3800, 25000 };
			for (int index = 0; index < goldPacks.Length; index++)
			{
				shop.AddProduct(new Product(goldPacks[index], 3 + index, 0, PurchaseType.GoldPack, gold[index], null, 0));
			}
			shop.AddProduct(new Product(70, 1, 0, PurchaseType.Bundle, 0, new PurchaseBundle(1, 1, 1, 0, true, false, new List<int>()), 0));
			int[] votes = { 1, 10, 30 };
			for (int index = 0; index < votes.Length; index++)
			{
				shop.AddProduct(new Product(28 + index, 8 + index, 0, PurchaseType.Donation, 0, null, votes[index]));
			}
		}

		protected override ClientData CreateClientData(Socket clientSocket)
		{
			return new LoginClientData(clientSocket, null, numOfMessageTypes);
		}

		/// <summary>Admits a client whose token the login part issued.</summary>
		protected override void OnCheckAuthenticationData(ClientData client, byte authenticationMode)
		{
			var token = client.RemoteAuthenticationData as EncryptedUserIdTokenData;
			Account account = null;
			StatusCode status = token == null ? StatusCode.InvalidAuthenticationMode : Accounts.CheckToken(token.UserId, token.Token, out account);
			Log.Info("Lobby part: mode " + authenticationMode + " for " + client.RemoteAuthenticationData + ": " + status);
			client.IsAuthenticated = status == StatusCode.Ok;
			if (client.IsAuthenticated)
			{
				lock (online)
				{
					online[client] = account;
					// A new account starts with a character of the first hero: the game needs one owned character (HeroesPage.OnBack).
					if (account.UserInfo.OwnedCharacters.Count == 0)
					{
						GrantEquipment(account, EquipmentType.Hero, catalogue.First(entry => entry.Type == EquipmentType.Hero).Id);
					}
				}
			}
			Reply(client, Messages.ServerAuthenticationStatus, writer =>
			{
				writer.Write(status == StatusCode.Ok);
				writer.Write((byte)status);
			});
		}

		protected override void OnClientDisconnected(ClientData client)
		{
			lock (online)
			{
				Account account;
				if (online.Remove(client, out account))
				{
					LeaveGroup(account.UserId);
				}
			}
		}

		protected override void OnMessageReceived(ClientData client, byte messageType, BinaryReader data)
		{
			Account account;
			lock (online)
			{
				if (!online.TryGetValue(client, out account))
				{
					return;
				}
			}
			Log.Info("Lobby part: " + (Messages)messageType + " from " + account.UserId);
			lock (account)
			{
				UserInfo user = account.UserInfo;
				// Heartbeats are dropped before they get here.
				switch ((Messages)messageType)
				{
				case Messages.ClientMatchMe:
				case Messages.ClientMatchGroup:
					Matchmaking.Query(this, client, user, data);
					break;

				case Messages.ClientGetAvailableEquipment:
					Reply(client, Messages.ServerAvailableItemResult, writer => ObjectHelper.ListToStream(writer, ReadWriteMode.Full, catalogue), true);
					break;

				case Messages.ClientSendProductInformation:
					Reply(client, Messages.ServerSendProductInformationResult, writer =>
					{
						writer.Write(false);
						writer.Write((byte)StatusCode.Ok);
						shop.WriteToStream(writer, 0);
					});
					break;

				case Messages.ClientGetAccountDetails:
					SendUserInfo(client, user);
					break;

				case Messages.ClientPurchaseProduct:
				{
					Product product = shop.GetProduct(data.ReadInt32());
					data.ReadBytes(8);
					// The last field: the account level, or the character (52-58) or item (59) it is for.
					Reply(client, Messages.ServerPurchaseProductResult, product != null && Purchase(account, product, data.ReadInt32()));
					break;
				}

				case Messages.ClientChangeEquippedTitan:
				{
					CharacterData character = user.GetOwnedCharacter(data.ReadInt32());
					int ownedId = data.ReadInt32();
					UserEquipmentData titan = user.OwnedTitans.FirstOrDefault(owned => owned.EquipmentOwnerId == ownedId);
					if (character != null && titan != null)
					{
						character.TitanUserEquipmentData = Wear(character.TitanUserEquipmentData, titan, character);
					}
					Reply(client, Messages.ServerChangeEquippedTitanResult, character != null && titan != null);
					break;
				}

				case Messages.ClientChangeEquippedSkin:
				{
					CharacterData character = user.GetOwnedCharacter(data.ReadInt32());
					int ownedId = data.ReadInt32();
					UserEquipmentData skin = user.OwnedSkins.FirstOrDefault(owned => owned.EquipmentOwnerId == ownedId);
					if (character != null && skin != null)
					{
						character.SkinUserEquipmentData = Wear(character.SkinUserEquipmentData, skin, character);
					}
					Reply(client, Messages.ServerChangeEquippedSkinResult, character != null && skin != null);
					break;
				}

				case Messages.ClientRemoveEquippedSkin:
				{
					CharacterData character = user.GetOwnedCharacter(data.ReadInt32());
					if (character != null)
					{
						character.SkinUserEquipmentData = Wear(character.SkinUserEquipmentData, null, character);
					}
					Reply(client, Messages.ServerRemoveEquippedSkinResult, character != null);
					break;
				}

				case Messages.ClientChangeEquippedItem:
				{
					CharacterData character = user.GetOwnedCharacter(data.ReadInt32());
					int slot = data.ReadInt32();
					int ownedId = data.ReadInt32();
					UserEquipmentData item = user.OwnedItems.FirstOrDefault(owned => owned.EquipmentOwnerId == ownedId);
					bool equipped = character != null && item != null && slot >= 0 && slot < character.ItemIdList.Count;
					if (equipped)
					{
						character.ItemIdList[slot] = Wear(character.ItemIdList[slot], item, character);
					}
					Reply(client, Messages.ServerChangeEquippedItemResult, equipped);
					break;
				}

				case Messages.ClientReorderEquipment:
				{
					// The character's items in the order of the equipment ids sent; the client waits for the account.
					CharacterData character = user.GetOwnedCharacter(data.ReadInt32());
					if (character != null)
					{
						var left = new List<UserEquipmentData>(character.ItemIdList);
						var reordered = new List<UserEquipmentData>();
						for (int slot = 0; slot < EquipmentManager.MaxEquipableItems; slot++)
						{
							int equipmentId = data.ReadInt32();
							UserEquipmentData item = left.FirstOrDefault(worn => worn.EquipmentId == equipmentId) ?? new UserEquipmentData();
							left.Remove(item);
							reordered.Add(item);
						}
						character.ItemIdList = reordered;
					}
					SendUserInfo(client, user);
					break;
				}

				case Messages.ClientClaimReward:
				{
					int rewardId = data.ReadInt32();
					BaseReward reward = user.UnclaimedRewards.FirstOrDefault(unclaimed => unclaimed.RewardId == rewardId);
					if (reward != null)
					{
						user.UnclaimedRewards.Remove(reward);
						Grant(account, reward);
					}
					Reply(client, Messages.ServerClaimRewardResult, reward != null);
					break;
				}

				case Messages.ClientUpdateRateInformation:
					user.HasRated = true;
					user.LastLevelRated = data.ReadInt32();
					user.LastVersionRated = data.ReadInt32();
					Reply(client, Messages.ServerUpdateRateInformationResult, true);
					break;

				case Messages.ClientPurchaseAndroid:
					// Nothing is paid here: the store stand-in sells nothing, so a store purchase is never valid.
					Reply(client, Messages.ServerProcessPurchaseResult, false);
					break;

				case Messages.ClientGetOnlineStatus:
				{
					var asked = new HashSet<long>();
					for (int count = data.ReadInt32(); count > 0; count--)
					{
						asked.Add(data.ReadInt64());
					}
					List<long> answer;
					lock (online)
					{
						answer = online.Values.Select(other => other.UserId).Where(asked.Contains).Distinct().ToList();
					}
					Reply(client, Messages.ServerGetOnlineStatusResult, writer =>
					{
						writer.Write(true);
						writer.Write(answer.Count);
						answer.ForEach(writer.Write);
					});
					break;
				}

				case Messages.ClientInviteFriendToGroup:
				{
					long invited = data.ReadInt64();
					lock (online)
					{
						invitations.Add((account.UserId, invited));
						Push(invited, Messages.ServerFriendInvitationToGroup, writer => writer.Write(account.UserId));
					}
					break;
				}

				case Messages.ClientJoinFriendGroup:
				{
					long friend = data.ReadInt64();
					bool join = data.ReadBoolean();
					lock (online)
					{
						if (!join)
						{
							LeaveGroup(account.UserId);
						}
						else if (invitations.Remove((friend, account.UserId)) && !groups.ContainsKey(friend) && !groups.ContainsKey(account.UserId))
						{
							// A group of the inviter (its host) and the one who joined.
							int id = ++lastGroupId;
							groups[friend] = (id, account.UserId);
							groups[account.UserId] = (id, friend);
							PushGroup(friend, true, account.UserId, id, true);
							PushGroup(account.UserId, false, friend, id, true);
						}
					}
					break;
				}

				case Messages.ClientSendChatMessage:
				{
					string text = data.ReadString();
					lock (online)
					{
						(int Id, long Other) group;
						if (groups.TryGetValue(account.UserId, out group))
						{
							foreach (long member in new[] { account.UserId, group.Other })
							{
								Push(member, Messages.ServerSendChatMessageResult, writer =>
								{
									writer.Write(account.UserId);
									writer.Write(text);
								});
							}
						}
					}
					break;
				}
				}
			}
		}

		/// <summary>Takes the product's price from the account's gold and grants it; false, with nothing taken, for too little
		/// gold, something owned already or a product that only the store sells (gold packs, bundles, donations).</summary>
		private bool Purchase(Account account, Product product, int forWhat)
		{
			UserInfo user = account.UserInfo;
			CharacterData character = user.GetOwnedCharacter(forWhat);
			if (character == null && product.PurchaseType >= PurchaseType.HeroXPForGold && product.PurchaseType <= PurchaseType.UpgradeXPBoosterForGold)
			{
				return false;
			}
			int price = product.GoldPrice;
			Action grant;
			switch (product.PurchaseType)
			{
			case PurchaseType.Equipment:
				EquipmentData equipment = catalogue.First(entry => entry.Id == product.PurchaseData);
				if (Owns(user, equipment))
				{
					return false;
				}
				grant = () => GrantEquipment(account, equipment.Type, equipment.Id);
				break;
			case PurchaseType.HeroXPForGold:
				price = character.GoldNeededFor100XPToAllowUpgrade();
				grant = () => character.HeroXp += BoughtHeroXp;
				break;
			case PurchaseType.HeroUpgradeDamageForGold:
				price = CharacterData.GoldNeededForUpgradeLevel(character.DamageUpgraded + 1);
				grant = () => character.DamageUpgraded++;
				break;
			case PurchaseType.HeroUpgradeHealthForGold:
				price = CharacterData.GoldNeededForUpgradeLevel(character.HealthUpgraded + 1);
				grant = () => character.HealthUpgraded++;
				break;
			case PurchaseType.HeroUpgradeSpeedForGold:
				price = CharacterData.GoldNeededForUpgradeLevel(character.SpeedUpgraded + 1);
				grant = () => character.SpeedUpgraded++;
				break;
			case PurchaseType.HeroUpgradeDeathCooldownForGold:
				price = CharacterData.GoldNeededForUpgradeLevel(character.DeathCooldownUpgraded + 1);
				grant = () => character.DeathCooldownUpgraded++;
				break;
			case PurchaseType.HeroUpgradeTitanCooldownForGold:
				price = CharacterData.GoldNeededForUpgradeLevel(character.TitanCooldownUpgraded + 1);
				grant = () => character.TitanCooldownUpgraded++;
				break;
			case PurchaseType.UpgradeXPBoosterForGold:
				price = character.GoldNeededForXpBoosterUpgrade();
				grant = () => character.CurrentXpBoosterLevel++;
				break;
			case PurchaseType.ItemUpgradeForGold:
			{
				// The stacks the item needs for its next level, at the game's price for them.
				var item = new ItemData { Id = forWhat };
				user.FillItemDataLevelAndStacks(item);
				UserEquipmentData owned = user.OwnedItems.Where(entry => entry.EquipmentId == forWhat).OrderByDescending(entry => entry.Stacks).FirstOrDefault();
				if (owned == null)
				{
					return false;
				}
				price = item.GoldNeededForUpgrade;
				grant = () => owned.Stacks += item.StacksRequiredTillNextLevel;
				break;
			}
			case PurchaseType.ItemCrateBought:
				grant = () => user.UnclaimedRewards.Add(new BaseReward { RewardId = ++account.LastOwnedId, RewardType = RewardTypes.ItemReward,
					RewardLevel = user.AccountLevel, RewardValue = ItemCrateStacks });
				break;
			default:
				return false;
			}
			Log.Info("Lobby part: product " + product.Id + " for " + price + " gold of " + (long)user.Gold);
			if (user.Gold < price)
			{
				return false;
			}
			user.Gold = user.Gold - price;
			grant();
			return true;
		}

		private void Grant(Account account, BaseReward reward)
		{
			UserInfo user = account.UserInfo;
			switch (reward.RewardType)
			{
			case RewardTypes.GoldReward:
				user.Gold = user.Gold + reward.RewardValue;
				break;
			case RewardTypes.HeroReward:
			case RewardTypes.TitanReward:
				// The value is the hero's or titan's equipment id.
				EquipmentData equipment = catalogue.FirstOrDefault(entry => entry.Id == reward.RewardValue);
				if (equipment != null && !Owns(user, equipment))
				{
					GrantEquipment(account, equipment.Type, equipment.Id);
				}
				break;
			case RewardTypes.ItemReward:
				// The value is the number of stacks, each of an item drawn from the catalogue.
				List<EquipmentData> items = catalogue.Where(entry => entry.Type == EquipmentType.Item).ToList();
				for (int stack = 0; stack < reward.RewardValue && items.Count > 0; stack++)
				{
					GrantEquipment(account, EquipmentType.Item, items[random.Next(items.Count)].Id);
				}
				break;
			}
		}

		private static bool Owns(UserInfo user, EquipmentData equipment)
		{
			switch (equipment.Type)
			{
			case EquipmentType.Hero:
				return user.OwnedCharacters.Any(character => character.IsOwned && character.HeroEquipmentId == equipment.Id);
			case EquipmentType.Titan:
				return user.OwnedTitans.Any(owned => owned.EquipmentId == equipment.Id);
			case EquipmentType.Skin:
				return user.OwnedSkins.Any(owned => owned.EquipmentId == equipment.Id);
			}
			return false;
		}

		/// <summary>A hero becomes a new character wearing the hero's default titan; a titan or skin a new owned entry; an item
		/// one more stack.</summary>
		private void GrantEquipment(Account account, EquipmentType type, int equipmentId)
		{
			UserInfo user = account.UserInfo;
			if (type == EquipmentType.Hero)
			{
				// No skin, and an item in every slot of the game's deck (its pages and the match read each slot's item): the
				// catalogue's items in turn, owned by the account.
				var character = new CharacterData { CharacterId = ++account.LastOwnedId, HeroEquipmentId = equipmentId, IsOwned = true,
					SkinUserEquipmentData = new UserEquipmentData(), ItemIdList = new List<UserEquipmentData>() };
				List<EquipmentData> items = catalogue.Where(entry => entry.Type == EquipmentType.Item).ToList();
				for (int slot = 0; slot < EquipmentManager.MaxEquipableItems; slot++)
				{
					int item = items[slot % items.Count].Id;
					GrantEquipment(account, EquipmentType.Item, item);
					character.ItemIdList.Add(Wear(null, user.OwnedItems.First(owned => owned.EquipmentId == item), character));
				}
				user.OwnedCharacters.Add(character);
				XAttribute titan = XElement.Parse(catalogue.First(entry => entry.Id == equipmentId).XmlData).Attribute("DefaultTitanId");
				if (titan != null && catalogue.Any(entry => entry.Type == EquipmentType.Titan && entry.Id == (int)titan))
				{
					var worn = new UserEquipmentData { EquipmentOwnerId = ++account.LastOwnedId, EquipmentId = (int)titan, CharacterId = character.CharacterId, Stacks = 1 };
					user.OwnedTitans.Add(worn);
					character.TitanUserEquipmentData = worn;
				}
				return;
			}
			IList<UserEquipmentData> owned = type == EquipmentType.Titan ? user.OwnedTitans : type == EquipmentType.Skin ? user.OwnedSkins : user.OwnedItems;
			UserEquipmentData stack = type == EquipmentType.Item ? owned.FirstOrDefault(entry => entry.EquipmentId == equipmentId) : null;
			if (stack == null)
			{
				owned.Add(stack = new UserEquipmentData { EquipmentOwnerId = ++account.LastOwnedId, EquipmentId = equipmentId });
			}
			stack.Stacks++;
		}

		/// <summary>Puts owned equipment (null: none) on the character in place of what it wore; returns what it wears, an empty
		/// entry for none (the pages read the skin's entry of every character).</summary>
		private static UserEquipmentData Wear(UserEquipmentData worn, UserEquipmentData equipment, CharacterData character)
		{
			if (worn != null)
			{
				worn.CharacterId = -1;
			}
			if (equipment != null)
			{
				equipment.CharacterId = character.CharacterId;
			}
			return equipment ?? new UserEquipmentData();
		}

		/// <summary>Ends the user's group: both members learn it is gone. Called with the online lock held.</summary>
		private void LeaveGroup(long userId)
		{
			(int Id, long Other) group;
			if (groups.Remove(userId, out group))
			{
				groups.Remove(group.Other);
				PushGroup(userId, false, group.Other, group.Id, false);
				PushGroup(group.Other, false, userId, group.Id, false);
			}
		}

		private void PushGroup(long to, bool host, long member, int groupId, bool connected)
		{
			Push(to, Messages.ServerFriendGroupCreated, writer =>
			{
				writer.Write(host);
				writer.Write(member);
				writer.Write(groupId);
				writer.Write(connected);
			});
		}

		/// <summary>Sends to every live connection of the user. Called with the online lock held.</summary>
		private void Push(long userId, Messages messageType, Action<BinaryWriter> write)
		{
			foreach (KeyValuePair<ClientData, Account> connection in online.Where(entry => entry.Value.UserId == userId).ToList())
			{
				Reply(connection.Key, messageType, write);
			}
		}

		/// <summary>The account as the game's UserInfo.ReadFromStream reads it, after the status and the registered flag.</summary>
		private void SendUserInfo(ClientData client, UserInfo user)
		{
			Reply(client, Messages.ServerSendAccountDetails, writer =>
			{
				writer.Write((byte)StatusCode.Ok);
				writer.Write(true);
				writer.Write(user.UserId);
				writer.Write(user.DisplayName);
				writer.Write((long)user.Gold);
				writer.Write(user.AccountLevel);
				writer.Write(user.AccountXP);
				writer.Write((byte)user.Medal);
				writer.Write(user.PercentToNextMedal);
				writer.Write(user.Wins);
				writer.Write(user.Votes);
				writer.Write(user.FinalVotes);
				writer.Write(user.IsEarlySupporter);
				writer.Write(user.OwnsEternityPack);
				writer.Write(user.SaleAmount);
				// No double gold day.
				writer.Write(0L);
				writer.Write(user.HasRated);
				writer.Write(user.LastLevelRated);
				writer.Write(user.LastVersionRated);
				ObjectHelper.ListToStream(writer, ReadWriteMode.Full, user.OwnedCharacters);
				ObjectHelper.ListToStream(writer, ReadWriteMode.Full, user.OwnedItems);
				ObjectHelper.ListToStream(writer, ReadWriteMode.Full, user.OwnedSkins);
				ObjectHelper.ListToStream(writer, ReadWriteMode.Full, user.OwnedTitans);
				ObjectHelper.ListToStream(writer, ReadWriteMode.Full, user.UnclaimedRewards);
			}, true);
		}

		private void Reply(ClientData client, Messages messageType, bool success)
		{
			Reply(client, messageType, writer => writer.Write(success));
		}

		private void Reply(ClientData client, Messages messageType, Action<BinaryWriter> write, bool compressed = false)
		{
			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				write(writer);
				writer.Flush();
				SendBytes(client, (byte)messageType, compressed ? SimpleCompression.Compress(stream.ToArray()) : stream.ToArray());
			}
		}
	}
}
