using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.Authentication;
using SoulcraftArena.Equipment;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Network;
using SoulcraftArena.Player;
using SoulcraftArena.Rewards;
using SoulcraftArena.UI.Cards;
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
		/// <summary>
		/// Filled from test threads and drained on the game's thread, hence a concurrent queue.
		/// </summary>
		public readonly ConcurrentQueue<Action> Actions = new ConcurrentQueue<Action>();

		/// <summary>
		/// Each tick drains the queue completely, so an action queued during the drain also runs in
		/// this frame; actions from Get catch their own exceptions, so one failing function does
		/// not stop the drain.
		/// </summary>
		protected override void Tick()
		{
			Action action;
			while (Actions.TryDequeue(out action))
			{
				action();
			}
		}
	}

	/// <summary>
	/// Read when the fixture is built, before the constructor changes the variable, so Dispose can
	/// restore it.
	/// </summary>
	private readonly string previousData = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);
	private readonly FrameHook hook = new FrameHook();
	private readonly Thread game;
	private Exception failure;

	public RunningGame()
	{
		// A new empty data folder, so the start finds no stored login and the tests sign in
		// themselves.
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
		// The loop ends on whichever comes first: 25 seconds pass, Main returns, or the root scene
		// has taken over from the loading scene and shows a page.
		while (game.IsAlive && clock.Elapsed.TotalSeconds < 25 && !(Program.OverrideScene != null &&
			Program.OverrideScene == Program.RootScene && Program.RootScene.GetActivePage() != null))
		{
			Thread.Sleep(20);
		}
		// From here on every update of the root scene runs the queued actions.
		Program.RootScene.Add(hook);
	}

	/// <summary>Runs the action on the game's thread and waits for it.</summary>
	public void Run(Action action)
	{
		// The action is wrapped as a function with a dummy result, so Run shares Get's waiting and
		// error passing.
		Get(() =>
		{
			action();
			return true;
		});
	}

	public T Get<T>(Func<T> function)
	{
		// Written on the game's thread and read here only after done is set.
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
		// If the game's thread has stopped, nothing drains the queue, so the wait fails after ten
		// seconds with the game's exception in the message.
		Assert.True(done.Wait(10000), "The game stopped: " + failure);
		if (error != null)
		{
			// Rethrown on the test thread; the inner exception keeps the game thread's error and
			// stack.
			throw new Exception("On the game's thread", error);
		}
		return result;
	}

	/// <summary>Waits until the menu shows the page (page switches happen on the next frame).</summary>
	public T WaitForPage<T>() where T : BaseMainPage
	{
		Stopwatch clock = Stopwatch.StartNew();
		BaseMainPage page;
		// Each poll reads the active page on the game's thread; after ten seconds IsType reports
		// the page that is shown instead.
		while (!((page = Get(() => Program.RootScene.GetActivePage())) is T) && clock.Elapsed.TotalSeconds < 10)
		{
			Thread.Sleep(20);
		}
		Assert.IsType<T>(page);
		return (T)page;
	}

	public void Dispose()
	{
		// Quit first, then a join of up to five seconds; Dispose goes on even if the thread is
		// still running.
		Application.Quit();
		game.Join(5000);
		// The purchase service's thread, which reads the root scene, polls every third of a second.
		Thread.Sleep(500);
		// The statics are cleared so the next game started in this process builds its own scenes.
		Program.OverrideScene = null;
		Program.RootScene = null;
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previousData);
	}
}

/// <summary>The home, items and item-packs pages of the started game, signed in at the stand-in servers.</summary>
[Collection("StandInServers")]
public class MenuPagesTests : IClassFixture<RunningGame>
{
	private readonly RunningGame game;

	/// <summary>
	/// xUnit gives this same RunningGame to every test of the class, so all tests share one game
	/// and sign in one after another.
	/// </summary>
	public MenuPagesTests(RunningGame game)
	{
		this.game = game;
		// The friend part (FriendsTests point the client at their own server).
		FriendClient.FriendServerPort = Servers.FriendPart.Port;
	}

	/// <summary>
	/// The condition runs on the game's thread; on failure the message shows the login state and
	/// the active page.
	/// </summary>
	private void WaitUntil(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!game.Get(condition) && clock.Elapsed.TotalSeconds < 10)
		{
			Thread.Sleep(20);
		}
		Assert.True(game.Get(condition), game.Get(() => Program.RootScene.LoginState + " " + Program.RootScene.GetActivePage()));
	}

	/// <summary>A new account with a nickname, the gold and rating given, signed in as the sign-in page does it; its lobby
	/// account is returned once the chain is done and the home page open.</summary>
	private Servers.Account SignedIn(long gold, bool hasRated)
	{
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		// Register and sign in run on the game's thread, where the authenticator is also used by
		// the game.
		Assert.False(game.Get(() => Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword)).IsError);
		Assert.False(game.Get(() => Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword)).IsError);
		// The lobby's own record of the account; edits to it are what the lobby reports on the
		// next user info query.
		Servers.Account account = Servers.Accounts.Find(found => found.Email == email);
		account.DisplayName = "Ann" + account.UserId;
		account.UserInfo.Gold = gold;
		account.UserInfo.HasRated = hasRated;
		game.Run(() =>
		{
			Program.RootScene.OpenPage(typeof(MainHomePage));
			// The home page is opened first, then auto-login runs with the login stored by the
			// sign-in above.
			Program.RootScene.TryAutoLogin();
		});
		// Login state Ready with no wait lock means the login chain is done.
		WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready && !Program.RootScene.IsWaitLockActive);
		game.WaitForPage<MainHomePage>();
		return account;
	}

	private void SignOut()
	{
		game.Run(() =>
		{
			Program.RootScene.DeactivateWaitLock();
			Program.RootScene.Logout();
		});
	}

	[Fact]
	public void HomePageLeadsToHeroesShopAndPlayThroughRatingUntilRated()
	{
		SignedIn(0, false);
		// The active page's parent holds the pages and the button bar shared by them;
		// ButtonBar[0], [1] and [2] go to Button1Clicked, Button2Clicked and Button3Clicked.
		BasePage menu = game.Get(() => Program.RootScene.GetActivePage().ParentPage);
		try
		{
			Assert.True(game.Get(() => Program.RootScene.IsMainPageOpen));

			// With HasRated false the third button leads to the rating page; its first button sets
			// HasRated and moves on to the friend page, and afterwards the same home button goes
			// straight to the friend page.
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
			// The home page instance read at the earlier step is used again after the page is
			// reopened.
			game.Run(() => home.Button1Clicked(menu.ButtonBar[0]));
			game.WaitForPage<HeroesPage>();

			game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
			game.WaitForPage<MainHomePage>();
			game.Run(() => home.Button2Clicked(menu.ButtonBar[1]));
			game.WaitForPage<NotificationsPage>();
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void ItemChosenForASlotOpensCraftingPageWhoseEquipSendsIt()
	{
		// The fifth slot of the account's character emptied, so that equipping shows.
		Servers.Account account = SignedIn(0, true);
		CharacterData owned = account.UserInfo.OwnedCharacters[0];
		// After the query below, the client sees this emptied slot with an EquipmentId of -1.
		owned.ItemIdList[4] = new UserEquipmentData();
		BasePage menu = game.Get(() => Program.RootScene.GetActivePage().ParentPage);
		try
		{
			game.Run(() => Program.RootScene.NetworkClient.SendUserInfoQuery(Program.RootScene.TrackingInfo));
			WaitUntil(() => Program.RootScene.UserInfo.GetOwnedCharacter(owned.CharacterId).ItemIdList[4].EquipmentId == -1);
			// The first owned item's owner id is what the crafting page must carry and equip.
			int item = account.UserInfo.OwnedItems[0].EquipmentOwnerId;
			game.Run(() =>
			{
				// The customizing page's change button on the empty fifth slot of the character.
				ItemTile slot = Program.RootScene.GetClonedUIInstance<ItemTile>();
				// Index 4 is the fifth slot; a null item makes it the empty slot being changed.
				slot.SetItem(null, 4);
				menu.GetPage<HeroesCustomizePage>().CurrentlySelectedTile = slot;
				Program.RootScene.OpenPage(typeof(ItemsPage));
			});
			ItemsPage items = game.WaitForPage<ItemsPage>();
			// A visible third button means the items page offers choosing an item for the slot.
			Assert.True(game.Get(() => menu.ButtonBar[2].Visible));

			game.Run(() => items.Button3Clicked(menu.ButtonBar[2]));
			CraftingPage crafting = game.WaitForPage<CraftingPage>();
			Assert.Equal(new[] { owned.CharacterId, 4, item }, new[] { crafting.CharacterId, crafting.SlotNumber, crafting.NewEquipmentId });

			game.Run(() => crafting.Button3Clicked(menu.ButtonBar[2]));
			WaitUntil(() => Program.RootScene.UserInfo.GetOwnedCharacter(owned.CharacterId).ItemIdList[4].EquipmentOwnerId == item);
		}
		finally
		{
			game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
			game.WaitForPage<MainHomePage>();
			SignOut();
		}
	}

	[Fact]
	public void ItemPacksPageBuysTheCrateOnlyWithEnoughGold()
	{
		// With 150 gold the first button shows its NotSufficient material and pressing it sets no
		// wait lock; at 250 gold and after a query it turns Standard, and a purchase leaves 250
		// minus the crate cost.
		Servers.Account account = SignedIn(150, true);
		BasePage menu = game.Get(() => Program.RootScene.GetActivePage().ParentPage);
		try
		{
			game.Run(() => Program.RootScene.OpenPage(typeof(ItemPacksPage)));
			ItemPacksPage packs = game.WaitForPage<ItemPacksPage>();
			Assert.Contains("NotSufficient", game.Get(() => menu.ButtonBar[0].DefaultMaterial.Name));
			game.Run(() => packs.Button1Clicked(menu.ButtonBar[0]));
			Assert.False(game.Get(() => Program.RootScene.IsWaitLockActive));

			account.UserInfo.Gold = 250;
			game.Run(() => Program.RootScene.NetworkClient.SendUserInfoQuery(Program.RootScene.TrackingInfo));
			WaitUntil(() => menu.ButtonBar[0].DefaultMaterial.Name.Contains("Standard"));
			game.Run(() => packs.Button1Clicked(menu.ButtonBar[0]));
			WaitUntil(() => Program.RootScene.UserInfo.Gold == 250 - SCClient.ItemCrateCostInGold && !Program.RootScene.IsWaitLockActive);
			Assert.Contains(game.Get(() => Program.RootScene.UserInfo.UnclaimedRewards), reward => reward.RewardType == RewardTypes.ItemReward);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void ProgressPageOpenedForAPickedRewardClaimsOnlyThatReward()
	{
		Servers.Account account = SignedIn(0, true);
		// Ids come from the account's LastOwnedId counter, so each new reward id is new for the
		// account.
		var other = new BaseReward { RewardId = ++account.LastOwnedId, RewardType = RewardTypes.ItemReward, RewardLevel = 1, RewardValue = 3 };
		var picked = new BaseReward { RewardId = ++account.LastOwnedId, RewardType = RewardTypes.ItemReward, RewardLevel = 1, RewardValue = 3 };
		account.UserInfo.UnclaimedRewards.Add(other);
		account.UserInfo.UnclaimedRewards.Add(picked);
		BasePage menu = game.Get(() => Program.RootScene.GetActivePage().ParentPage);
		try
		{
			game.Run(() => Program.RootScene.NetworkClient.SendUserInfoQuery(Program.RootScene.TrackingInfo));
			// The new account's level reward and the two.
			WaitUntil(() => Program.RootScene.UserInfo.UnclaimedRewards.Count == 3);
			// As the notifications page does when the user picks the reward.
			game.Run(() =>
			{
				menu.GetPage<ProgressPage>().SelectedRewardId = picked.RewardId;
				Program.RootScene.OpenPage(typeof(ProgressPage));
			});
			game.WaitForPage<ProgressPage>();
			// Only the picked reward leaves the lobby's list; the other reward stays.
			WaitUntil(() => !account.UserInfo.UnclaimedRewards.Contains(picked) && !Program.RootScene.IsWaitLockActive);
			Assert.Contains(other, account.UserInfo.UnclaimedRewards);

			// With the lobby's connection gone, the user picks the other reward and presses claim: it is not claimed, and
			// the game says it is offline.
			ProgressPage progress = menu.GetPage<ProgressPage>();
			game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
			game.WaitForPage<MainHomePage>();
			game.Run(() =>
			{
				// Disposing the client ends the lobby connection before the claim is pressed.
				Program.RootScene.NetworkClient.Dispose();
				progress.SelectedRewardId = other.RewardId;
				Program.RootScene.OpenPage(typeof(ProgressPage));
			});
			game.WaitForPage<ProgressPage>();
			game.Run(() => progress.Button3Clicked(menu.ButtonBar[2]));
			WaitUntil(() => Program.RootScene.IsAnyMessageBoxOpen());
			Assert.False(game.Get(() => Program.RootScene.UserInfo.UnclaimedRewards.First(reward => reward.RewardId == other.RewardId).IsClaimed));
		}
		finally
		{
			game.Run(() =>
			{
				// Any message box is closed so the next test does not start with it open.
				if (Program.RootScene.IsAnyMessageBoxOpen())
				{
					Program.RootScene.ClosePopupScene(true);
				}
				Program.RootScene.OpenPage(typeof(MainHomePage));
			});
			game.WaitForPage<MainHomePage>();
			SignOut();
		}
	}

	[Fact]
	public void TitansPageContinueOnTheBundleShopTileOpensBundleShopPage()
	{
		SignedIn(0, true);
		BasePage menu = game.Get(() => Program.RootScene.GetActivePage().ParentPage);
		try
		{
			game.Run(() => Program.RootScene.OpenPage(typeof(TitansPage)));
			TitansPage titans = game.WaitForPage<TitansPage>();
			game.Run(() =>
			{
				GridCard grid = null;
				// The callback returns true while the element is not a GridCard; the walk is
				// relied on to stop at the first false, leaving grid set to it.
				titans.ForEachElement(element => (grid = element as GridCard) == null, true);
				// The bundle shop tile is the last one, on the last page of the grid.
				grid.SetGridPage(grid.PageCount);
				SettingTile tile = null;
				// Same walk, stopping at the setting tile whose page type is the bundle shop page.
				titans.ForEachElement(element => (tile = element as SettingTile) == null || tile.SettingPageType != typeof(BundleShopPage), true);
				grid.SelectElement(tile);
				// With the tile selected, the third bar button continues to that tile's page.
				titans.Button3Clicked(menu.ButtonBar[2]);
			});
			game.WaitForPage<BundleShopPage>();
		}
		finally
		{
			game.Run(() => Program.RootScene.OpenPage(typeof(MainHomePage)));
			game.WaitForPage<MainHomePage>();
			SignOut();
		}
	}
}
