using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Friends;
using SoulcraftArena;
using SoulcraftArena.Authentication;
using SoulcraftArena.Network;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes.Pages;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArena.UI.Tiles;
using Xunit;

/// <summary>The friend part of the stand-in with the started game: its login chain's friend steps, the nickname and friend pages.</summary>
[Collection("StandInServers")]
public class FriendServerTests : IClassFixture<RunningGame>
{
	private readonly RunningGame game;

	public FriendServerTests(RunningGame game)
	{
		this.game = game;
		// FriendsTests point the client at their loopback server.
		FriendClient.FriendServerPort = Servers.FriendPart.Port;
	}

	/// <summary>A new account signed in on the stand-in; its token, and with a name also its nickname set as the nickname page sets it.</summary>
	private EncryptedUserIdTokenData NewAccount(string nickname)
	{
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		game.Get(() => Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword));
		Assert.False(game.Get(() => Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword)).IsError);
		if (nickname != null)
		{
			using (var client = new FriendClient(Authenticator.Instance.AuthenticationData, 5000))
			{
				Assert.True(client.BlockUntilAuthenticated(5) && client.GetAuthenticationResult());
				client.SendUpdateUserInfo(nickname, new ProfilePictureData());
				Assert.True(client.BlockUntilUpdateUserInfoResult(5) && client.GetUpdateUserInfoResult());
			}
		}
		return Authenticator.Instance.AuthenticationData;
	}

	private static string NewName()
	{
		return "n" + Guid.NewGuid().ToString("N").Substring(0, 12);
	}

	/// <summary>The signed-in account's friend steps of the login chain (as after the lobby's user info), with a loopback lobby end for the online-status query; returns that end.</summary>
	private Socket FriendSteps()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		game.Run(() =>
		{
			Program.RootScene.NetworkClient = new SCClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, Authenticator.Instance.AuthenticationData);
			Program.RootScene.TryGetFriendsInfo();
		});
		Socket lobby = listener.AcceptSocket();
		listener.Stop();
		return lobby;
	}

	private void WaitUntil(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!game.Get(condition) && clock.Elapsed.TotalSeconds < 20)
		{
			Thread.Sleep(20);
		}
		Assert.True(game.Get(condition));
	}

	private void SignOut(Socket lobby)
	{
		game.Run(() =>
		{
			Program.RootScene.DeactivateWaitLock();
			Program.RootScene.Logout();
		});
		lobby.Dispose();
	}

	private static bool Shows(BaseElement page, string text)
	{
		return !page.ForEachElement(element => !(element is Label && ((Label)element).Text == text), true);
	}

	/// <summary>The signed-in account (own) adds the other by name on the friend page, and that one adds it back; returns the page.</summary>
	private FriendPage Befriend(string friendName, EncryptedUserIdTokenData friend, EncryptedUserIdTokenData own)
	{
		long friendId = friend.UserId;
		WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready);
		game.Run(() => Program.RootScene.OpenPage(typeof(FriendPage)));
		FriendPage page = game.WaitForPage<FriendPage>();
		// Opening the page fetches the list again.
		WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready);

		game.Run(() => page.StartSearchFriendByName(friendName));
		WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready && Program.RootScene.FriendManager.GetFriend(friendId) != null);
		Assert.Equal(FriendState.FriendRequestSent, game.Get(() => Program.RootScene.FriendManager.GetFriend(friendId).State));

		// The other account accepts by adding back, by id.
		using (var client = new FriendClient(friend, 5000))
		{
			Assert.True(client.BlockUntilAuthenticated(5) && client.GetAuthenticationResult());
			client.SendAddFriend(own.UserId);
			Assert.True(SpinWait.SpinUntil(() => client.FriendAddedResultAvailable, 5000) && client.GetAddFriendResult());
		}
		game.Run(() => Program.RootScene.TryGetFriendsInfo());
		WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready &&
			Program.RootScene.FriendManager.GetFriend(friendId)?.State == FriendState.Friend);
		return page;
	}

	/// <summary>Fills the page's grid again (new tiles) and selects the friend's tile.</summary>
	private static void SelectFriendTile(FriendPage page, long friendId)
	{
		page.UpdatePageContent();
		GridCard grid = null;
		page.ForEachElement(element => (grid = element as GridCard) == null, true);
		// Friends come after the game modes, on the last page of the grid.
		grid.SetGridPage(grid.PageCount);
		FriendTile tile = null;
		page.ForEachElement(element => (tile = element as FriendTile) == null || tile.UserId != friendId, true);
		grid.SelectElement(tile);
	}

	[Fact]
	public void FirstSignInAsksForTheNicknameThenShowsTheTutorialAndLaterSignInsSkipIt()
	{
		EncryptedUserIdTokenData token = NewAccount(null);
		string name = NewName();
		Socket lobby = FriendSteps();
		try
		{
			NicknamePage nickname = game.WaitForPage<NicknamePage>();
			game.Run(() =>
			{
				nickname.GetChild<TextBox>("EmailTextBox", true).Text = name;
				nickname.Button3Clicked(nickname.ParentPage.ButtonBar[2]);
			});
			VideoPage video = game.WaitForPage<VideoPage>();
			Assert.Equal(VideoTile.TutorialVideoType.Basic, game.Get(() => video.PreselectedVideo));
			WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready);
			Assert.Equal(name, game.Get(() => Program.RootScene.DisplayName));

			// Signed in again, the chain reaches the end without the nickname page.
			Assert.False(game.Get(() => Authenticator.Instance.SignIn()).IsError);
			game.Run(() => Program.RootScene.TryGetFriendsInfo());
			WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready);
			Assert.IsType<VideoPage>(game.Get(() => Program.RootScene.GetActivePage()));

			// The page is asked for once a run: a later account without a nickname still gets to the end of the chain.
			SignOut(lobby);
			NewAccount(null);
			lobby = FriendSteps();
			WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready);
		}
		finally
		{
			SignOut(lobby);
		}
	}

	[Fact]
	public void NicknameOfAnotherAccountIsRefusedWithThePageMessage()
	{
		string taken = NewName();
		NewAccount(taken);
		NewAccount(null);
		game.Run(() => Program.RootScene.OpenPage(typeof(NicknamePage)));
		NicknamePage nickname = game.WaitForPage<NicknamePage>();
		game.Run(() =>
		{
			nickname.GetChild<TextBox>("EmailTextBox", true).Text = taken;
			nickname.Button3Clicked(nickname.ParentPage.ButtonBar[2]);
		});
		string expected = Localization.Get("messagetext_username_already_exists");
		WaitUntil(() => Program.RootScene.IsAnyMessageBoxOpen());
		Assert.True(game.Get(() => Shows(Program.RootScene.GetUIInstance<MessageBoxPopup>(), expected)));
		Assert.IsType<NicknamePage>(game.Get(() => Program.RootScene.GetActivePage()));
		game.Run(() => Program.RootScene.ClosePopupScene(true));
	}

	[Fact]
	public void FriendAddedByNameIsListedRemovedAgainAndAnUnknownNameIsNotFound()
	{
		string friendName = NewName();
		EncryptedUserIdTokenData friend = NewAccount(friendName);
		EncryptedUserIdTokenData own = NewAccount(NewName());
		Socket lobby = FriendSteps();
		try
		{
			FriendPage page = Befriend(friendName, friend, own);

			// Remove: the tile's details, remove, yes.
			BasePage menu = page.ParentPage;
			game.Run(() =>
			{
				SelectFriendTile(page, friend.UserId);
				page.Button2Clicked(menu.ButtonBar[1]);
				page.Button2Clicked(menu.ButtonBar[1]);
				page.Button3Clicked(menu.ButtonBar[2]);
			});
			WaitUntil(() => Program.RootScene.LoginState == LoginStateTypes.Ready && Program.RootScene.FriendManager.GetFriend(friend.UserId) == null);

			game.Run(() => page.StartSearchFriendByName(NewName()));
			string notFound = Localization.Get("friends_player_not_found");
			WaitUntil(() => Shows(page, notFound));
		}
		finally
		{
			SignOut(lobby);
		}
	}

	/// <summary>An invitation puts the friend's tile in the invited state: the bar shows that state (start, usable once
	/// accepted), so the details button, which now stands for the chat, is gone.</summary>
	[Fact]
	public void InvitingAFriendShowsTheInvitedTilesButtons()
	{
		string friendName = NewName();
		EncryptedUserIdTokenData friend = NewAccount(friendName);
		EncryptedUserIdTokenData own = NewAccount(NewName());
		Socket lobby = FriendSteps();
		try
		{
			FriendPage page = Befriend(friendName, friend, own);
			BasePage menu = page.ParentPage;
			game.Run(() =>
			{
				SelectFriendTile(page, friend.UserId);
				page.Button3Clicked(menu.ButtonBar[2]);
			});
			Assert.Equal(Localization.Get("button_start"), game.Get(() => menu.ButtonBar[2].ButtonLabel.Text));
			Assert.False(game.Get(() => menu.ButtonBar[1].Visible || menu.ButtonBar[2].Enable));
		}
		finally
		{
			SignOut(lobby);
		}
	}
}
