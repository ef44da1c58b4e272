/*
 * Drives the running game against the Servers program. Each test registers and signs in a new
 * account through the Authenticator, acts through the root scene or its SCClient, and reads back
 * the UserInfo that the lobby sends. The constructor restarts the lobby once per server fixture
 * with an equipment file built from the game's own list, minus its items, plus six test entries,
 * so prices, the crate draw and owned counts are known. Send wraps a request in the wait lock and
 * waits until the answer releases it. Dispose logs out after every test, and the nested Friend
 * class acts as a second raw lobby client for the group and chat tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Tracker;
using SoulcraftArena;
using SoulcraftArena.Authentication;
using SoulcraftArena.Billing;
using SoulcraftArena.Equipment;
using SoulcraftArena.Network;
using SoulcraftArena.Player;
using SoulcraftArena.Rewards;
using SoulcraftArena.Social;
using SoulcraftArena.UI.Scenes.Pages;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using Xunit;

/// <summary>The started game signs in at the stand-in servers, whose lobby sells the game's equipment and the tests' own.</summary>
[Collection("StandInServers")]
public class LobbyTests : IClassFixture<RunningGame>, IDisposable
{
	/// <summary>
	/// Ids of the test entries. DearHero costs 5000 gold, which the purchase-failure test expects
	/// to be refused. Both heroes name DefaultTitan (9006) as their default titan, and a bought
	/// hero's character gets that titan.
	/// </summary>
	private const int Hero = 9001, DearHero = 9002, Titan = 9003, Skin = 9004, Item = 9005, DefaultTitan = 9006;
	/// <summary>
	/// xUnit builds a new instance for every test, so this static field remembers the fixture the
	/// lobby was already restarted for; the restart happens once per StandInServers instance.
	/// </summary>
	private static StandInServers restartedFor;
	private readonly RunningGame game;

	public LobbyTests(RunningGame game, StandInServers servers)
	{
		this.game = game;
		if (restartedFor != servers)
		{
			// The game's equipment file and the tests' entries.
			XDocument equipment = XDocument.Load(Servers.LobbyPart.GameEquipmentFile);
			// The crate draws among the items: only the tests' item stays, so the draw is known.
			equipment.Root.Element("EquipmentList").Elements().Where(entry => (string)entry.Attribute("Type") == "Item").Remove();
			// The entries are wrapped in one List element so XElement.Parse gets a single root;
			// only its children are added to EquipmentList.
			equipment.Root.Element("EquipmentList").Add(XElement.Parse("<List>" +
				Entry(Hero, 30, "Hero", "<Hero XmlType='SoulcraftArena.Equipment.HeroData, SoulcraftArena' Name='hero_a' IsAvailable='true' HeroClassTypes='Fighter' DefaultTitanId='9006' OrderId='1'><SkillList /></Hero>") +
				Entry(DearHero, 5000, "Hero", "<Hero XmlType='SoulcraftArena.Equipment.HeroData, SoulcraftArena' Name='hero_b' IsAvailable='true' HeroClassTypes='Fighter' DefaultTitanId='9006' OrderId='1'><SkillList /></Hero>") +
				Entry(Titan, 10, "Titan", "<Titan XmlType='SoulcraftArena.Equipment.TitanData, SoulcraftArena' Name='titan_a' IsAvailable='true' OrderId='1' />") +
				Entry(DefaultTitan, 10, "Titan", "<Titan XmlType='SoulcraftArena.Equipment.TitanData, SoulcraftArena' Name='titan_b' IsAvailable='true' OrderId='2' />") +
				Entry(Skin, 10, "Skin", "<Skin XmlType='SoulcraftArena.Equipment.SkinData, SoulcraftArena' Name='skin_a' IsAvailable='true' HeroEquipmentId='9001' />") +
				Entry(Item, 0, "Item", "<Item XmlType='SoulcraftArena.Equipment.ItemData, SoulcraftArena' Name='item_a' IsAvailable='true' SoulPrice='1' />") +
				"</List>").Elements());
			// A unique file name keeps separate runs from overwriting each other's equipment file.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			equipment.Save(file);
			servers.RestartLobby(file);
			restartedFor = servers;
		}
	}

	/// <summary>
	/// Builds one Equipment element. Its GoldPrice is what the lobby offers the product for, as the
	/// first test checks with 5000 for DearHero.
	/// </summary>
	private static string Entry(int id, int gold, string type, string xml)
	{
		return "<Equipment Id='" + id + "' GoldPrice='" + gold + "' Type='" + type + "' Version='1'><XmlData>" + xml + "</XmlData></Equipment>";
	}

	/// <summary>
	/// Runs after every test. It drops the wait lock, closes a message box left by a refusal test
	/// and logs out, then waits until no box is open so the next test starts clean.
	/// </summary>
	public void Dispose()
	{
		game.Run(() =>
		{
			Program.RootScene.DeactivateWaitLock();
			if (Program.RootScene.IsAnyMessageBoxOpen())
			{
				Program.RootScene.ClosePopupScene(true);
			}
			Program.RootScene.Logout();
		});
		WaitUntil(() => !Program.RootScene.IsAnyMessageBoxOpen());
	}

	/// <summary>
	/// Polls the condition on the game thread every 20 ms for up to 30 seconds. On failure the
	/// message shows the login state and the active page.
	/// </summary>
	private void WaitUntil(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!game.Get(condition) && clock.Elapsed.TotalSeconds < 30)
		{
			Thread.Sleep(20);
		}
		Assert.True(game.Get(condition), game.Get(() => Program.RootScene.LoginState + " " + Program.RootScene.GetActivePage()));
	}

	/// <summary>A new account signed in as the sign-in page does it (the home page, then the stored login), up to its user info.</summary>
	private long SignIn()
	{
		// A new e-mail address each time means Register never meets an existing account.
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		Assert.False(game.Get(() => Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword)).IsError);
		Assert.False(game.Get(() => Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword)).IsError);
		long userId = Authenticator.Instance.AuthenticationData.UserId;
		game.Run(() =>
		{
			Program.RootScene.OpenPage(typeof(MainHomePage));
			// The home page opens before TryAutoLogin, in the same order the sign-in page uses;
			// the first test checks that the account arrives while MainHomePage is active.
			Program.RootScene.TryAutoLogin();
		});
		// Sign-in is complete once UserInfo carries the new id and the lobby's answer has released
		// the wait lock.
		WaitUntil(() => Program.RootScene.UserInfo.UserId == userId && !Program.RootScene.IsWaitLockActive);
		return userId;
	}

	/// <summary>Sends as the pages do (wait lock on) and waits until the lobby's answer releases the lock.</summary>
	private void Send(Action<SCClient> send)
	{
		game.Run(() =>
		{
			// The lock goes on before sending, and the lobby's answer clears it. A request that
			// gets no answer makes WaitUntil fail after 30 seconds.
			Program.RootScene.ActivateWaitLock();
			send(Program.RootScene.NetworkClient);
		});
		WaitUntil(() => !Program.RootScene.IsWaitLockActive);
	}

	private void Buy(int productId, int forWhat = 1)
	{
		Send(client => client.SendPurchaseProduct(productId, new UserData(0, 1, 2, forWhat)));
	}

	private static UserInfo User
	{
		get
		{
			return Program.RootScene.UserInfo;
		}
	}

	[Fact]
	public void SignInRunsTheChainToTheHomePageWithTheNewAccount()
	{
		// The page that shows the account when it arrives (the friend part may open another page after it).
		Type shown = null;
		// The ?? keeps the first page seen; later user info updates do not overwrite it.
		Action userInfoChanged = () => shown = shown ?? Program.RootScene.GetActivePage().GetType();
		game.Run(() => User.UserInfoChangedEvent += userInfoChanged);
		SignIn();
		game.Run(() => User.UserInfoChangedEvent -= userInfoChanged);
		Assert.Equal(typeof(MainHomePage), shown);
		Assert.Equal((RewardGenerator.NewAccountGold, 1), game.Get(() => ((long)User.Gold, User.AccountLevel)));
		BaseReward reward = game.Get(() => User.UnclaimedRewards.Single());
		Assert.Equal((RewardTypes.GoldReward, RewardGenerator.GoldRewardStartValue), (reward.RewardType, reward.RewardValue));
		// Its one character, with an item in every slot, is the current one (the heroes pages read it).
		CharacterData character = game.Get(() => User.OwnedCharacters.Single());
		Assert.Same(character, game.Get(() => Program.RootScene.CharacterData));
		Assert.DoesNotContain(null, game.Get(() => character.CharacterItemDeck));
		// The game's equipment but its items, and the tests' entries, and their products at their gold prices.
		IEnumerable<int> ids = XDocument.Load(Servers.LobbyPart.GameEquipmentFile).Root.Element("EquipmentList").Elements()
			.Where(entry => (string)entry.Attribute("Type") != "Item")
			.Select(entry => int.Parse(entry.Attribute("Id").Value)).Concat(new[] { Hero, DearHero, Titan, Skin, Item, DefaultTitan });
		// Compares sorted id lists: the game's non-item equipment plus the six test ids.
		Assert.Equal(ids.OrderBy(id => id), game.Get(() => Program.RootScene.EquipmentManager.EquipmentMap.Keys.OrderBy(id => id).ToList()));
		// A product id is EquipmentProductIds plus the equipment id, so DearHero's product carries
		// its 5000 gold price.
		Assert.Equal(5000, game.Get(() => Program.RootScene.ProductManager.GetProduct(Servers.LobbyPart.EquipmentProductIds + DearHero).GoldPrice));
		Assert.Equal(SCClient.ItemCrateCostInGold, game.Get(() => Program.RootScene.ProductManager.GetProduct(SCClient.ItemCrateBoughtProductId).GoldPrice));
	}

	[Fact]
	public void GoldPurchaseTakesThePriceAndGrantsTheHero()
	{
		SignIn();
		Buy(Servers.LobbyPart.EquipmentProductIds + Hero);
		// The new account's gold drops by exactly Hero's price of 30.
		Assert.Equal(RewardGenerator.NewAccountGold - 30, game.Get(() => (long)User.Gold));
		CharacterData character = game.Get(() => User.OwnedCharacters.Single(owned => owned.HeroEquipmentId == Hero));
		Assert.Equal((true, DefaultTitan), (character.IsOwned, character.TitanUserEquipmentData.EquipmentId));

		// Owned already: refused, nothing taken.
		game.Run(() => Program.RootScene.NetworkClient.SendPurchaseProduct(Servers.LobbyPart.EquipmentProductIds + Hero, Program.RootScene.TrackingInfo));
		WaitUntil(() => Program.RootScene.IsAnyMessageBoxOpen());
		Assert.Equal(RewardGenerator.NewAccountGold - 30, game.Get(() => (long)User.Gold));
	}

	[Fact]
	public void PurchaseBeyondTheGoldIsRefusedWithTheFailureMessage()
	{
		SignIn();
		game.Run(() =>
		{
			Program.RootScene.ActivateWaitLock();
			Program.RootScene.NetworkClient.SendPurchaseProduct(Servers.LobbyPart.EquipmentProductIds + DearHero, Program.RootScene.TrackingInfo);
		});
		// The message box takes the wait lock away.
		WaitUntil(() => Program.RootScene.IsAnyMessageBoxOpen() && !Program.RootScene.IsWaitLockActive);
		// After the box, a fresh user info query shows that the gold and the single starting
		// character are unchanged.
		Send(client => client.SendUserInfoQuery(Program.RootScene.TrackingInfo));
		// The new account's own character only.
		Assert.Equal((RewardGenerator.NewAccountGold, 1), game.Get(() => ((long)User.Gold, User.OwnedCharacters.Count)));
	}

	[Fact]
	public void EquipmentChangesReachTheCharacter()
	{
		long userId = SignIn();
		// Changes the account in the shared Servers.Accounts list directly, giving 1000 gold so
		// that all three purchases and the crate are affordable.
		Servers.Accounts.Find(account => account.UserId == userId).UserInfo.Gold = 1000;
		Buy(Servers.LobbyPart.EquipmentProductIds + Hero);
		Buy(Servers.LobbyPart.EquipmentProductIds + Titan);
		Buy(Servers.LobbyPart.EquipmentProductIds + Skin);
		// The crate draws only among items, and only the test item 9005 remains, so the account
		// owns exactly one item stack.
		Buy(SCClient.ItemCrateBoughtProductId);
		// The stack count is read before the claim; afterwards it must have grown by exactly
		// ItemCrateStacks.
		int stacks = game.Get(() => User.OwnedItems.Single().Stacks);
		int crate = game.Get(() => User.UnclaimedRewards.Single(reward => reward.RewardType == RewardTypes.ItemReward).RewardId);
		Send(client => client.SendClaimReward(new BaseReward { RewardId = crate }, Program.RootScene.TrackingInfo));
		int characterId = game.Get(() => User.OwnedCharacters.Single(owned => owned.HeroEquipmentId == Hero).CharacterId);
		int titan = game.Get(() => User.OwnedTitans.Single(owned => owned.EquipmentId == Titan).EquipmentOwnerId);
		int skin = game.Get(() => User.OwnedSkins.Single().EquipmentOwnerId);
		int item = game.Get(() => User.OwnedItems.Single().EquipmentOwnerId);
		Assert.Equal(stacks + Servers.LobbyPart.ItemCrateStacks, game.Get(() => User.OwnedItems.Single().Stacks));

		Send(client => client.SendChangeEquippedTitan(characterId, titan));
		Send(client => client.SendChangeEquippedSkin(characterId, skin));
		// Equips the item into slot 2; the item list keeps MaxEquipableItems entries.
		Send(client => client.SendChangeEquippedItem(characterId, 2, item, Program.RootScene.TrackingInfo));
		CharacterData character = game.Get(() => User.GetOwnedCharacter(characterId));
		Assert.Equal((titan, skin), (character.TitanUserEquipmentData.EquipmentOwnerId, character.SkinUserEquipmentData.EquipmentOwnerId));
		Assert.Equal((EquipmentManager.MaxEquipableItems, item), (character.ItemIdList.Count, character.ItemIdList[2].EquipmentOwnerId));

		// -1 marks an empty slot. Putting Item first moves the equipped item from slot 2 to slot
		// 0.
		List<int> order = Enumerable.Repeat(-1, EquipmentManager.MaxEquipableItems).ToList();
		order[0] = Item;
		Send(client => client.SendReorderEquipment(characterId, order));
		Send(client => client.SendRemoveEquippedSkin(characterId));
		character = game.Get(() => User.GetOwnedCharacter(characterId));
		// After removal the skin slot reads equipment id -1.
		Assert.Equal(-1, character.SkinUserEquipmentData.EquipmentId);
		Assert.Equal(item, character.ItemIdList[0].EquipmentOwnerId);
		Assert.Equal(EquipmentManager.MaxEquipableItems, character.ItemIdList.Count);
	}

	[Fact]
	public void ClaimedRewardIsGrantedOnce()
	{
		SignIn();
		BaseReward reward = game.Get(() => User.UnclaimedRewards.Single());
		Send(client => client.SendClaimReward(reward, Program.RootScene.TrackingInfo));
		// Gold grows by the reward's value, and no unclaimed reward remains.
		Assert.Equal((RewardGenerator.NewAccountGold + reward.RewardValue, 0), game.Get(() => ((long)User.Gold, User.UnclaimedRewards.Count)));

		// Claiming the same reward again is refused, which shows up as a message box.
		game.Run(() => Program.RootScene.NetworkClient.SendClaimReward(reward, Program.RootScene.TrackingInfo));
		WaitUntil(() => Program.RootScene.IsAnyMessageBoxOpen());
	}

	[Fact]
	public void RatingFromTheRatingPageIsKeptByTheLobby()
	{
		SignIn();
		game.Run(() => Program.RootScene.OpenPage(typeof(RatingPage)));
		RatingPage rating = game.WaitForPage<RatingPage>();
		game.Run(() => rating.Button1Clicked(rating.ParentPage.ButtonBar[0]));
		// The flag is reset locally, so a true value after the query can only have come from the
		// lobby.
		game.Run(() => User.HasRated = false);
		Send(client => client.SendUserInfoQuery(Program.RootScene.TrackingInfo));
		Assert.True(game.Get(() => User.HasRated));
	}

	[Fact]
	public void GoldPackFromTheStoreStaysUnpaid()
	{
		SignIn();
		game.Run(() =>
		{
			Program.RootScene.ActivateWaitLock(false);
			// The purchase goes through the default purchase service. The test then only checks
			// that a box appears, the lock is released and, after a fresh query, the gold is
			// unchanged.
			Program.RootScene.GetPurchaseService(PurchaseServices.Default).Purchase(Program.RootScene.ProductManager.GetProduct(43));
		});
		WaitUntil(() => Program.RootScene.IsAnyMessageBoxOpen() && !Program.RootScene.IsWaitLockActive);
		Send(client => client.SendUserInfoQuery(Program.RootScene.TrackingInfo));
		Assert.Equal(RewardGenerator.NewAccountGold, game.Get(() => (long)User.Gold));
	}

	// The steps PurchaseManagerAndroid takes once a store purchase is consumed: send it, wait for the lobby's answer, read
	// it. The lobby refuses it (nothing is bought here): read as refused, once, and nothing granted.
	[Fact]
	public void StorePurchaseTheLobbyRefusesGrantsNothing()
	{
		SignIn();
		SCClient client = game.Get(() => Program.RootScene.NetworkClient);
		game.Run(() => client.SendPurchaseAndroid("signature", "{\"purchaseToken\":\"t\"}", Program.RootScene.TrackingInfo));
		// Waits up to 10 seconds for the answer. GetProcessPurchaseResult reads it as refused and
		// consumes it, so PurchaseResponseAvailable is false afterwards.
		Assert.True(client.BlockUntilPurchaseResponse(10));
		Assert.False(client.GetProcessPurchaseResult());
		Assert.False(client.PurchaseResponseAvailable);
		Send(sender => sender.SendUserInfoQuery(Program.RootScene.TrackingInfo));
		Assert.Equal(RewardGenerator.NewAccountGold, game.Get(() => (long)User.Gold));
	}

	[Fact]
	public void LogoutFromTheAccountPageReturnsToSignIn()
	{
		SignIn();
		game.Run(() => Program.RootScene.OpenPage(typeof(AccountPage)));
		AccountPage account = game.WaitForPage<AccountPage>();
		// The account page's third button logs out; the network client is then gone and the
		// sign-in page is shown.
		game.Run(() => account.Button3Clicked(account.ParentPage.ButtonBar[2]));
		game.WaitForPage<AuthenticationSelectionPage>();
		Assert.Null(game.Get(() => Program.RootScene.NetworkClient));
	}

	/// <summary>A second player beside the game: a lobby connection with its own account whose messages are kept.</summary>
	private class Friend : Client
	{
		/// <summary>
		/// Filled by the connection's MessageReceived callback and drained by WaitFor, both under a
		/// lock on the list.
		/// </summary>
		public readonly List<(byte Id, byte[] Data)> Received = new List<(byte, byte[])>();

		public Friend(EncryptedUserIdTokenData token)
			: base("127.0.0.1", Servers.LobbyPart.Port, SoulcraftVersionInfo.SoulcraftVersion.ProtocolVersion, (byte)AuthenticationMode.WelvofenToken,
				token, (byte)EnumHelper.GetCount<Messages>(), 5000)
		{
			Connect();
		}

		/// <summary>
		/// Hooks MessageReceived to copy each whole payload, so WaitFor can hand out a reader over
		/// it later.
		/// </summary>
		protected override ClientData CreateClientData(BaseAuthenticationData authenticationData, byte maxMessageTypes)
		{
			ClientData connection = base.CreateClientData(authenticationData, maxMessageTypes);
			connection.MessageReceived = (client, type, data) =>
			{
				lock (Received)
				{
					Received.Add((type, data.ReadBytes((int)data.BaseStream.Length)));
				}
			};
			return connection;
		}

		/// <summary>
		/// Polls up to 500 times at 20 ms, about 10 seconds. It removes and returns the first
		/// message of the wanted type, returning right after Remove so the filtered enumeration is
		/// not continued over the changed list. Otherwise it throws TimeoutException naming the
		/// type.
		/// </summary>
		public BinaryReader WaitFor(Messages messageType)
		{
			for (int wait = 0; wait < 500; wait++)
			{
				lock (Received)
				{
					foreach ((byte Id, byte[] Data) message in Received.Where(message => message.Id == (byte)messageType))
					{
						Received.Remove(message);
						return new BinaryReader(new MemoryStream(message.Data));
					}
				}
				Thread.Sleep(20);
			}
			throw new TimeoutException(messageType.ToString());
		}
	}

	[Fact]
	public void GroupInviteJoinChatAndLeaveReachBothMembersAndOnlineStatusCountsTheLobby()
	{
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		game.Get(() => Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword));
		game.Get(() => Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword));
		EncryptedUserIdTokenData friendToken = Authenticator.Instance.AuthenticationData;
		long own = SignIn();
		using (var friend = new Friend(new EncryptedUserIdTokenData(friendToken.UserId, friendToken.Token)))
		{
			// The lobby's first message to the second client is its authentication status.
			Assert.True(friend.WaitFor(Messages.ServerAuthenticationStatus).ReadBoolean());
			// Resets the flag so the wait below sees this query's answer and not an earlier one.
			game.Run(() => Program.RootScene.FriendManager.OnlineFriendIdSetChanged = false);
			// The friend's connection is online; no account with id 999 is, so that id reads as
			// offline.
			game.Run(() => Program.RootScene.NetworkClient.SendGetOnlineStatus(new List<long> { friendToken.UserId, 999 }));
			WaitUntil(() => Program.RootScene.FriendManager.OnlineFriendIdSetChanged);
			Assert.Equal((true, false), game.Get(() => (Program.RootScene.FriendManager.IsFriendOnline(friendToken.UserId), Program.RootScene.FriendManager.IsFriendOnline(999))));

			game.Run(() => Program.RootScene.NetworkClient.SendInviteFriendToGroup(friendToken.UserId));
			Assert.Equal(own, friend.WaitFor(Messages.ServerFriendInvitationToGroup).ReadInt64());
			// The join payload is the inviter's Int64 id followed by a bool; true accepts the
			// invitation.
			var join = new MemoryStream();
			var writer = new BinaryWriter(join);
			writer.Write(own);
			writer.Write(true);
			friend.Send((byte)Messages.ClientJoinFriendGroup, join);
			BinaryReader group = friend.WaitFor(Messages.ServerFriendGroupCreated);
			// The group message reads: false (this client is not the host), the host's id, then
			// the group id.
			Assert.Equal((false, own), (group.ReadBoolean(), group.ReadInt64()));
			int groupId = group.ReadInt32();
			WaitUntil(() => Program.RootScene.CurrentGroup != null && Program.RootScene.CurrentGroup.Id == groupId);
			// On the game's side the game is the host, and the friend is its only other player.
			Assert.Equal((true, friendToken.UserId), game.Get(() => (Program.RootScene.CurrentGroup.Host, Program.RootScene.CurrentGroup.Players.Single())));

			game.Run(() => Program.RootScene.NetworkClient.SendChatMessage("hello"));
			BinaryReader line = friend.WaitFor(Messages.ServerSendChatMessageResult);
			Assert.Equal((own, "hello"), (line.ReadInt64(), line.ReadString()));
			WaitUntil(() => Program.RootScene.IncomingChatMessages.Count == 1);

			// Skips the 8-byte id and overwrites the bool with false, so the same payload now
			// tells the lobby the friend leaves.
			writer.Seek(8, SeekOrigin.Begin);
			writer.Write(false);
			friend.Send((byte)Messages.ClientJoinFriendGroup, join);
			WaitUntil(() => Program.RootScene.CurrentGroup.Disbanded);
		}
	}

	/// <summary>The friend page lists the players met in games after the friends; a group with someone who is not a
	/// friend is taken up and ended by the page all the same.</summary>
	[Fact]
	public void FriendPageListingAStrangerTakesUpAndEndsAGroupWithANonFriend()
	{
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		game.Get(() => Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword));
		game.Get(() => Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword));
		EncryptedUserIdTokenData friendToken = Authenticator.Instance.AuthenticationData;
		long own = SignIn();
		game.Run(() =>
		{
			// Puts an entry under id 998 into the strangers map before the page opens, so the page
			// lists a player who is not a friend.
			Program.RootScene.Strangers.StrangersMap[998] = new Inconnu(998, "stranger", -1);
			Program.RootScene.OpenPage(typeof(FriendPage));
		});
		game.WaitForPage<FriendPage>();
		using (var friend = new Friend(new EncryptedUserIdTokenData(friendToken.UserId, friendToken.Token)))
		{
			Assert.True(friend.WaitFor(Messages.ServerAuthenticationStatus).ReadBoolean());
			game.Run(() => Program.RootScene.NetworkClient.SendInviteFriendToGroup(friendToken.UserId));
			Assert.Equal(own, friend.WaitFor(Messages.ServerFriendInvitationToGroup).ReadInt64());
			var join = new MemoryStream();
			var writer = new BinaryWriter(join);
			writer.Write(own);
			writer.Write(true);
			friend.Send((byte)Messages.ClientJoinFriendGroup, join);
			BinaryReader group = friend.WaitFor(Messages.ServerFriendGroupCreated);
			Assert.Equal((false, own), (group.ReadBoolean(), group.ReadInt64()));
			int groupId = group.ReadInt32();
			WaitUntil(() => Program.RootScene.CurrentGroup != null && Program.RootScene.CurrentGroup.Id == groupId);

			// Left again: the page ends the group (it drops it from the root scene).
			writer.Seek(8, SeekOrigin.Begin);
			writer.Write(false);
			friend.Send((byte)Messages.ClientJoinFriendGroup, join);
			// Here the page drops the group from the root scene, so CurrentGroup becomes null
			// rather than only disbanded.
			WaitUntil(() => Program.RootScene.CurrentGroup == null);
		}
		// The entry is removed so that later tests' friend pages do not list it.
		game.Run(() => Program.RootScene.Strangers.StrangersMap.Remove(998));
	}
}
