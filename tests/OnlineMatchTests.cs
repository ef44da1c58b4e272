using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CharacterStore;
using Delta.Engine;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.UserInterface.Commands;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena;
using SoulcraftArena.Authentication;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Equipment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Messages;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArenaServerDatatypes;
using SoulcraftArenaServerDatatypes.Equipment;
using SoulcraftVersionInfo;
using Xunit;

/// <summary>The game's server started in this process beside the stand-in servers; players sign in at the login part.</summary>
[Collection("StandInServers")]
public class OnlineMatchTests
{
	/// <summary>Runs the game's server (2v2) on a free port until the check ends, then quits it.</summary>
	private static void RunServer(Action<int> check)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Exception failure = null;
		int tickMilliseconds = Settings.Debug.MinimumTickMillisecondsNumber, renderMilliseconds = Settings.Debug.MinimumRenderMillisecondsNumber;
		var server = new Thread(() =>
		{
			try
			{
				Program.Main(new[] { "Server", port.ToString(), "1", "INFINITEArena2v2" });
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		try
		{
			server.Start();
			Until(() => Program.RootScene != null && Program.RootScene.Level != null && Program.RootScene.Level.GameMode != null);
			check(port);
		}
		finally
		{
			Application.Quit();
			server.Join(5000);
			MultiplayerSystem.Instance.Dispose();
			Program.OverrideScene = null;
			Program.RootScene = null;
			// The headless server's engine settings are this process's: the next game in it draws and takes pad commands.
			Settings.Debug.MinimumTickMillisecondsNumber = tickMilliseconds;
			Settings.Debug.MinimumRenderMillisecondsNumber = renderMilliseconds;
			MaterialManager.Instance.IsEnabled = CameraManager.Instance.IsEnabled = EffectManager.Instance.IsEnabled = CommandManager.Instance.IsEnabled = true;
			// Its match pages mapped pad buttons to their own controls; the next game's pages map the same buttons.
			CommandManager.Instance.GamePadControlMapping.Clear();
		}
		Assert.Null(failure);
		Assert.False(server.IsAlive);
	}

	private static void Until(Func<bool> condition)
	{
		for (DateTime end = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < end; Thread.Sleep(50))
		{
			try
			{
				if (condition())
				{
					return;
				}
			}
			catch (InvalidOperationException)
			{
				// A list the server's thread changed meanwhile: look again.
			}
		}
	}

	/// <summary>A new signed-in account whose character (the game's first hero) is in the character store, connected as
	/// the game connects to its server.</summary>
	private static Client Join(int port)
	{
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword);
		Assert.False(Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword).IsError);
		EncryptedUserIdTokenData issued = Authenticator.Instance.AuthenticationData;
		int hero = Program.RootScene.EquipmentManager.GetAll<HeroData>()[0].Id;
		Characters.Save(issued.UserId, new List<GrainCharacterData>
		{
			new GrainCharacterData { CharacterId = 1, HeroEquipmentId = hero, ItemIdList = new List<UserEquipmentData>(), DisplayName = "" }
		});
		var client = new Client("127.0.0.1", port, SoulcraftVersion.ProtocolVersion, (byte)AuthenticationMode.WelvofenToken,
			new EncryptedMPUserIdTokenData(issued.UserId, issued.Token, -1, 0), 3, 5000);
		client.Connect();
		return client;
	}

	private static BasePlayer GetPlayer(Client client)
	{
		long userId = ((EncryptedUserIdTokenData)client.Connection.AuthenticationData).UserId;
		return Program.RootScene.Players.ToArray().FirstOrDefault(player => player.NetworkOwnerId == userId);
	}

	[Fact]
	public void ServerPlacesAdmittedPlayersAtTheirTeamsSpawnPointsAndRefusesAFullGame()
	{
		RunServer(port =>
		{
			var clients = new List<Client>();
			try
			{
				// Two teams of two: the teams take turns, the first three players take their team's first spawn point.
				for (int count = 1; count <= 4; count++)
				{
					Client client = Join(port);
					clients.Add(client);
					Until(() => GetPlayer(client) != null);
					BasePlayer player = GetPlayer(client);
					Assert.NotNull(player);
					Assert.Equal(count % 2 == 1 ? UnitTeam.Team0 : UnitTeam.Team1, player.Team);
					Assert.Equal((count - 2) / 2, player.SpawnPointId);
					Assert.Equal(Program.RootScene.Level.GetPlayerSpawnPoint(player.SpawnPointId, (int)player.Team).Position, player.Position);
				}

				// A fifth player is refused: the server closes its connection and adds no player.
				Client fifth = Join(port);
				clients.Add(fifth);
				Until(() => fifth.ErrorData.IsError);
				Assert.True(fifth.ErrorData.IsError);
				Assert.Null(GetPlayer(fifth));
				Assert.Equal(4, Program.RootScene.Players.Count);
			}
			finally
			{
				clients.ForEach(client => client.Dispose());
			}
		});
	}

	[Fact]
	public void ServerBuysAndChangesHeroesOnlyForTheSendersOwnPlayerAndTakesNoDistributionFromAClient()
	{
		RunServer(port =>
		{
			Client buyer = Join(port), other = Join(port);
			try
			{
				Until(() => GetPlayer(buyer) != null && GetPlayer(other) != null);
				BasePlayer buyerPlayer = GetPlayer(buyer), otherPlayer = GetPlayer(other);
				int buyerPoints = buyerPlayer.SkillPoints, otherPoints = otherPlayer.SkillPoints;
				var sent = new InfinityDistributor();
				sent.DistributionState.TeamGold[(int)UnitTeam.Team0] = 12345;
				// One message of events, as the game sends its events: a skill bought and a hero change for the other player,
				// a distribution, then a skill bought for the buyer's own player.
				var buyForOther = new TryBuySkillEvent { Index = (int)SkillSlotType.First };
				buyForOther.NetworkIdList.Add(otherPlayer.NetworkId);
				var buyForSelf = new TryBuySkillEvent { Index = (int)SkillSlotType.First };
				buyForSelf.NetworkIdList.Add(buyerPlayer.NetworkId);
				using (var stream = new MemoryStream())
				{
					var writer = new BinaryWriter(stream);
					writer.Write(4);
					foreach (BaseNetworkEvent evt in new BaseNetworkEvent[] { buyForOther, new UpdatePlayerCharacterDataEvent(otherPlayer, 1), null, buyForSelf })
					{
						if (evt == null)
						{
							writer.Write((byte)EventRegistry.GetId(new DistributionUpdateEvent()));
							ObjectHelper.WriteToStream(writer, ReadWriteMode.Default, sent);
							continue;
						}
						writer.Write((byte)EventRegistry.GetId(evt));
						evt.WriteToStream(writer, ReadWriteMode.Default);
					}
					writer.Flush();
					buyer.Send((byte)MultiplayerMessage.Event, stream);
				}
				Until(() => buyerPlayer.SkillPoints == buyerPoints - 1);
				Assert.Equal(buyerPoints - 1, buyerPlayer.SkillPoints);
				Assert.Equal(otherPoints, otherPlayer.SkillPoints);
				Assert.False(otherPlayer.SendOutUpdatePlayerEventThisMatch);
				Assert.NotEqual(12345, Program.RootScene.Level.GameMode.Distributor.DistributionState.TeamGold[(int)UnitTeam.Team0]);
			}
			finally
			{
				buyer.Dispose();
				other.Dispose();
			}
		});
	}

	[Fact]
	public void PlayerWhoGivesUpLeavesTheGameWithItsTitan()
	{
		RunServer(port =>
		{
			Client client = Join(port);
			try
			{
				Until(() => GetPlayer(client) != null);
				BasePlayer player = GetPlayer(client);
				BasePlayer titan = player.AlternativePlayer;
				Assert.NotNull(titan.ParentLevel);
				using (var stream = new MemoryStream())
				{
					var writer = new BinaryWriter(stream);
					writer.Write(1);
					writer.Write((byte)EventRegistry.GetId(new ClientGiveUpEvent()));
					writer.Flush();
					client.Send((byte)MultiplayerMessage.Event, stream);
				}
				// The give-up counts down three seconds, then the player leaves.
				Until(() => !Program.RootScene.Players.Contains(player) && titan.ParentLevel == null);
				Assert.DoesNotContain(player, Program.RootScene.Players);
				Assert.Null(titan.ParentLevel);
			}
			finally
			{
				client.Dispose();
			}
		});
	}

	/// <summary>Runs an action of the match's scene on the game's thread, as the events the game receives run.</summary>
	private class OnGameThread : BaseNetworkEvent
	{
		private readonly Action action;

		public OnGameThread(Action setAction)
		{
			action = setAction;
		}

		public override void Execute()
		{
			action();
		}
	}

	/// <summary>Queues the action as an event the game runs on its thread; the queue's check for a first list is made under
	/// the lock that the game takes when it takes that list away.</summary>
	private static void OnGame(Action action)
	{
		EventManager events = MultiplayerSystem.Instance.EventManager;
		lock (typeof(EventManager).GetField("storedEventList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(events))
		{
			events.InjectEvent(new OnGameThread(action));
		}
	}

	private static GameScene WaitForGameState(GameStateType state)
	{
		Until(() => Program.OverrideScene is GameScene && ((GameScene)Program.OverrideScene).CurrentGameStateType == state);
		var scene = Program.OverrideScene as GameScene;
		Assert.Equal(state, scene == null ? GameStateType.Undefinied : scene.CurrentGameStateType);
		return scene;
	}

	[Fact]
	public void QuickPlayFromTheMenuPlaysTheMatchAndSurrenderReturnsToTheHomePage()
	{
		using (var game = new RunningGame())
		{
			game.WaitForPage<AuthenticationSelectionPage>();
			// A new account (a character of the first hero), signed in as the sign-in page does it.
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			game.Get(() => Authenticator.Instance.Register(email, "secret", AuthenticationMode.UsernamePassword));
			Assert.False(game.Get(() => Authenticator.Instance.SignIn(email, "secret", AuthenticationMode.UsernamePassword)).IsError);
			long userId = Authenticator.Instance.AuthenticationData.UserId;
			game.Run(() =>
			{
				Program.RootScene.OpenPage(typeof(MainHomePage));
				Program.RootScene.TryAutoLogin();
			});
			Until(() => game.Get(() => Program.RootScene.UserInfo.UserId == userId && Program.RootScene.CharacterData != null));
			int hero = game.Get(() => Program.RootScene.CharacterData.HeroEquipmentId);

			// Quick play: the lobby starts a game server, the game connects, loads the arena and shows the hero choice.
			game.Run(() => Program.RootScene.OpenPage(typeof(FriendPage)));
			FriendPage page = game.WaitForPage<FriendPage>();
			game.Run(() => typeof(FriendPage).GetMethod("SearchForGame", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null));
			GameScene scene = WaitForGameState(GameStateType.HeroSelection);
			// The hero choice's confirm button: the game server changes the player to the account's hero.
			OnGame(() => scene.OnConfirmHeroSelection(null));
			WaitForGameState(GameStateType.Run);
			Assert.Equal(hero, MultiplayerSystem.Instance.OwnCharacter.CharacterData.HeroEquipmentId);

			// Surrender's confirm ends the match; after its result the game is back on the home page.
			OnGame(() => scene.Surrender());
			WaitForGameState(GameStateType.Result);
			Until(() => Program.OverrideScene == null || Program.OverrideScene == Program.RootScene);
			game.WaitForPage<MainHomePage>();
			game.Run(() => Program.RootScene.Logout());
			game.WaitForPage<AuthenticationSelectionPage>();
		}
		// The engine's pad mappings outlive this game in the process; the next game's pages map the same buttons.
		CommandManager.Instance.GamePadControlMapping.Clear();
	}
}
