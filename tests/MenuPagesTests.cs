using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.Equipment;
using SoulcraftArena.Network;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Scenes.Pages;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Tiles;
using SoulcraftArenaServerDatatypes.Equipment;
using Xunit;

/// <summary>
/// The game started in-process once for the menu page tests (as GameStartTests starts it); the
/// tests' actions run on the game's thread between frames.
/// </summary>
public sealed class RunningGame : IDisposable
{
	/// <summary>A child of the root scene that runs the queued actions when the scene updates.</summary>
	private class FrameHook : BaseElement
	{
		public readonly ConcurrentQueue<Action> Actions = new ConcurrentQueue<Action>();

		protected override void Tick()
		{
			Action action;
			while (Actions.TryDequeue(out action))
			{
				action();
			}
		}
	}

	private readonly string previousData = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);
	private readonly FrameHook hook = new FrameHook();
	private readonly Thread game;
	private Exception failure;

	public RunningGame()
	{
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable,
			Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		game = new Thread(() =>
		{
			try
			{
				Program.Main(new string[0]);
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		game.Start();
		Stopwatch clock = Stopwatch.StartNew();
		while (game.IsAlive && clock.Elapsed.TotalSeconds < 25 && !(Program.OverrideScene != null &&
			Program.OverrideScene == Program.RootScene && Program.RootScene.GetActivePage() != null))
		{
			Thread.Sleep(20);
		}
		Program.RootScene.Add(hook);
	}

	/// <summary>Runs the action on the game's thread and waits for it.</summary>
	public void Run(Action action)
	{
		Get(() =>
		{
			action();
			return true;
		});
	}

	public T Get<T>(Func<T> function)
	{
		T result = default(T);
		Exception error = null;
		var done = new ManualResetEventSlim();
		hook.Actions.Enqueue(() =>
		{
			try
			{
				result = function();
			}
			catch (Exception ex)
			{
				error = ex;
			}
			done.Set();
		});
		Assert.True(done.Wait(10000), "The game stopped: " + failure);
		if (error != null)
		{
			throw new Exception("On the game's thread", error);
		}
		return result;
	}

	/// <summary>Waits until the menu shows the page (page switches happen on the next frame).</summary>
	public T WaitForPage<T>() where T : BaseMainPage
	{
		Stopwatch clock = Stopwatch.StartNew();
		BaseMainPage page;
		while (!((page = Get(() => Program.RootScene.GetActivePage())) is T) && clock.Elapsed.TotalSeconds < 10)
		{
			Thread.Sleep(20);
		}
		Assert.IsType<T>(page);
		return (T)page;
	}

	public void Dispose()
	{
		Application.Quit();
		game.Join(5000);
		Program.OverrideScene = null;
		Program.RootScene = null;
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previousData);
	}
}

[Collection("Program")]
public class MenuPagesTests : IClassFixture<RunningGame>
{
	private readonly RunningGame game;

	public MenuPagesTests(RunningGame game)
	{
		this.game = game;
	}

	/// <summary>The login token; written plainly, as the loopback lobby end does not decrypt it.</summary>
	private class PlainToken : EncryptedUserIdTokenData
	{
		public PlainToken()
			: base(7, new byte[32])
		{
		}

		public override void Save(BinaryWriter writer)
		{
			writer.Write(UserId);
		}
	}

	/// <summary>The account as the lobby server's user info gives it, then the home page.</summary>
	private BasePage SignedIn(long gold, bool hasRated)
	{
		game.Run(() =>
		{
			UserInfo userInfo = Program.RootScene.UserInfo;
			userInfo.DisplayName = "Ann";
			userInfo.Gold = gold;
			userInfo.HasRated = hasRated;
			userInfo.OwnedItems.Clear();
			Program.RootScene.CharacterData = new CharacterData { CharacterId = 3, IsOwned = true };
			Program.RootScene.OpenPage(typeof(MainHomePage));
		});
		return game.WaitForPage<MainHomePage>().ParentPage;
	}

	/// <summary>
	/// A signed-in lobby connection whose server end is returned: the client connects to a
	/// loopback listener, and the login token is set as the login server's answer sets it.
	/// </summary>
	private BinaryReader Online()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var token = new PlainToken();
		Type authenticatorType = typeof(Program).Assembly.GetType("SoulcraftArena.Authentication.Authenticator");
		object authenticator = authenticatorType.GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		game.Run(() =>
		{
			authenticatorType.GetProperty("AuthenticationData").SetValue(authenticator, token);
			authenticatorType.GetField("tokenExpirationTime", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(authenticator, DateTime.UtcNow.AddHours(1));
			Program.RootScene.NetworkClient = new SCClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, token);
		});
		Socket server = listener.AcceptSocket();
		listener.Stop();
		server.ReceiveTimeout = 10000;
		return new BinaryReader(new NetworkStream(server, true));
	}

	/// <summary>Reads the client's messages up to the first of the type, and returns its data.</summary>
	private static BinaryReader Receive(BinaryReader server, Messages messageType)
	{
		while (true)
		{
			byte type = server.ReadByte();
			byte[] data = server.ReadBytes(server.ReadInt32());
			if (type == (byte)messageType)
			{
				return new BinaryReader(new MemoryStream(data));
			}
		}
	}

	private void SignOut(BinaryReader server)
	{
		game.Run(() =>
		{
			Program.RootScene.DeactivateWaitLock();
			Program.RootScene.Logout();
		});
		server.Dispose();
	}

	[Fact]
	public void HomePageLeadsToHeroesShopAndPlayThroughRatingUntilRated()
	{
		BasePage menu = SignedIn(0, false);
		Assert.True(game.Get(() => Program.RootScene.IsMainPageOpen));

		game.Run(() => menu.GetPage<MainHomePage>().Button3Clicked(menu.ButtonBar[2]));
		RatingPage rating = game.WaitForPage<RatingPage>();
		game.Run(() => rating.Button1Clicked(menu.ButtonBar[0]));
		game.WaitForPage<FriendPage>();
		Assert.True(game.Get(() => Program.RootScene.UserInfo.HasRated));

		game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
		MainHomePage home = game.WaitForPage<MainHomePage>();
		game.Run(() => home.Button3Clicked(menu.ButtonBar[2]));
		game.WaitForPage<FriendPage>();

		game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
		game.WaitForPage<MainHomePage>();
		game.Run(() => home.Button1Clicked(menu.ButtonBar[0]));
		game.WaitForPage<HeroesPage>();

		game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
		game.WaitForPage<MainHomePage>();
		game.Run(() => home.Button2Clicked(menu.ButtonBar[1]));
		game.WaitForPage<NotificationsPage>();
	}

	[Fact]
	public void ItemChosenForASlotOpensCraftingPageWhoseEquipSendsIt()
	{
		BasePage menu = SignedIn(0, true);
		BinaryReader server = Online();
		try
		{
			game.Run(() =>
			{
				Program.RootScene.EquipmentManager.EquipmentMap[12] = new ItemData { Id = 12, NameLocaIdentifier = "item_12", MaterialName = "ItemIconDmg1" };
				Program.RootScene.UserInfo.OwnedItems.Add(new UserEquipmentData { EquipmentOwnerId = 102, EquipmentId = 12, Stacks = 1 });
				// The customizing page's change button on the empty fifth slot of the character.
				ItemTile slot = Program.RootScene.GetClonedUIInstance<ItemTile>();
				slot.SetItem(null, 4);
				menu.GetPage<HeroesCustomizePage>().CurrentlySelectedTile = slot;
				Program.RootScene.OpenPage(typeof(ItemsPage));
			});
			ItemsPage items = game.WaitForPage<ItemsPage>();
			Assert.True(game.Get(() => menu.ButtonBar[2].Visible));

			game.Run(() => items.Button3Clicked(menu.ButtonBar[2]));
			CraftingPage crafting = game.WaitForPage<CraftingPage>();
			Assert.Equal(new[] { 3, 4, 102 }, new[] { crafting.CharacterId, crafting.SlotNumber, crafting.NewEquipmentId });

			game.Run(() => crafting.Button3Clicked(menu.ButtonBar[2]));
			BinaryReader change = Receive(server, Messages.ClientChangeEquippedItem);
			Assert.Equal(new[] { 3, 4, 102 }, new[] { change.ReadInt32(), change.ReadInt32(), change.ReadInt32() });
		}
		finally
		{
			game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
			game.WaitForPage<MainHomePage>();
			SignOut(server);
		}
	}

	[Fact]
	public void ItemPacksPageBuysTheCrateOnlyWithEnoughGold()
	{
		BasePage menu = SignedIn(150, true);
		BinaryReader server = Online();
		try
		{
			game.Run(() => Program.RootScene.OpenPage(typeof(ItemPacksPage)));
			ItemPacksPage packs = game.WaitForPage<ItemPacksPage>();
			Assert.Contains("NotSufficient", game.Get(() => menu.ButtonBar[0].DefaultMaterial.Name));
			game.Run(() => packs.Button1Clicked(menu.ButtonBar[0]));
			Assert.False(game.Get(() => Program.RootScene.IsWaitLockActive));

			game.Run(() =>
			{
				Program.RootScene.UserInfo.Gold = 250;
				Program.RootScene.UserInfo.TriggerUserInfoChanged();
			});
			game.Run(() => packs.Button1Clicked(menu.ButtonBar[0]));
			Assert.Contains("Standard", game.Get(() => menu.ButtonBar[0].DefaultMaterial.Name));
			Assert.True(game.Get(() => Program.RootScene.IsWaitLockActive));
			Assert.Equal(SCClient.ItemCrateBoughtProductId, Receive(server, Messages.ClientPurchaseProduct).ReadInt32());
		}
		finally
		{
			SignOut(server);
		}
	}
}
