// Stand-in for the matchmaking of the game's lobby and game-instance manager: for the lobby's messages 7 (solo) and 8
// (group) it puts the player into a game server on this machine that still waits for players, or starts the game's own
// server (SoulcraftArena.dll Server <port> <instanceId> <gameMode>) on a free port, and answers 9 with its port. Before
// answering it keeps the account's characters in the character store (stubs/CharacterStore) that the game server
// reads a joining player's character from. The game's server runs from this program's folder, where the build puts the
// game beside it and the keys are.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CharacterStore;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena;
using SoulcraftArena.Network;
using SoulcraftArena.Player;
using SoulcraftArenaServerDatatypes;

namespace Servers
{
	public static class Matchmaking
	{
		/// <summary>The game mode of every match: the modes the client offers (quick play, ranked, duel, team duel) are no
		/// game mode the game's server can start, so each plays the plainest arena it can.</summary>
		public const MatchmakingGameMode GameMode = MatchmakingGameMode.INFINITEArena2v2;

		/// <summary>Players a game of that mode takes: two teams of two.</summary>
		public const int PlayersPerGame = 4;

		/// <summary>How long a started game server may take until it listens.</summary>
		public static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);

		/// <summary>Status of the answer when no game server can be had ("server full" on the client).</summary>
		private const byte NoServerStatus = (byte)StatusCode.ServerFull;

		private class GameInstance
		{
			public int Id;
			public int Port;
			public Process Process;
			public readonly List<long> Players = new List<long>();
		}

		private static readonly List<GameInstance> instances = new List<GameInstance>();
		private static int lastInstanceId;

		/// <summary>Answers a lobby client's message 7 or 8 (u8 mode, for 7 also i32 TV server address) with message 9.</summary>
		public static void Query(BaseServer lobby, ClientData client, UserInfo account, BinaryReader data)
		{
			MatchmakingGameMode asked = (MatchmakingGameMode)data.ReadByte();
			Characters.Save(account.UserId, account.OwnedCharacters.Select(character => new GrainCharacterData
			{
				CharacterId = character.CharacterId,
				HeroEquipmentId = character.HeroEquipmentId,
				SkinUserEquipmentData = character.SkinUserEquipmentData,
				TitanUserEquipmentData = character.TitanUserEquipmentData,
				ItemIdList = character.ItemIdList.Where(item => item.EquipmentId >= 0).ToList(),
				DisplayName = account.DisplayName ?? "",
				Gold = (int)(long)account.Gold,
				EarlySupporter = account.IsEarlySupporter,
				Medal = (byte)account.Medal,
			}).ToList());

			int port = FindGame(account.UserId);
			Log.Info("Matchmaking: user " + account.UserId + " asks for " + asked + ": " + (port > 0 ? GameMode + " on port " + port : "no game server"));
			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				writer.Write(port > 0 ? (byte)StatusCode.Ok : NoServerStatus);
				writer.Write(port > 0);
				if (port > 0)
				{
					writer.Write(port);
				}
				writer.Flush();
				lobby.Send(client, (byte)Messages.ServerMatchmakingResult, stream);
			}
		}

		/// <summary>A game server that a player has left (its game-instance manager message) has room again.</summary>
		public static void PlayerLeft(long userId)
		{
			lock (instances)
			{
				foreach (GameInstance instance in instances)
				{
					instance.Players.Remove(userId);
				}
			}
		}

		/// <summary>The port of a running game server that has the player or room for it, else of a newly started one; -1 if
		/// none starts.</summary>
		private static int FindGame(long userId)
		{
			lock (instances)
			{
				instances.RemoveAll(instance => instance.Process.HasExited);
				GameInstance game = instances.FirstOrDefault(instance => instance.Players.Contains(userId)) ??
					instances.FirstOrDefault(instance => instance.Players.Count < PlayersPerGame) ?? StartGame();
				if (game == null)
				{
					return -1;
				}
				if (!game.Players.Contains(userId))
				{
					game.Players.Add(userId);
				}
				return game.Port;
			}
		}

		/// <summary>Starts the game's server on a free port and waits until it listens; null if it does not.</summary>
		private static GameInstance StartGame()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var game = new GameInstance { Id = ++lastInstanceId, Port = ((IPEndPoint)probe.LocalEndpoint).Port };
			probe.Stop();
			var start = new ProcessStartInfo("dotnet") { UseShellExecute = false };
			foreach (string argument in new[] { Path.Combine(DirectoryHelper.GetBaseDirectory(), "SoulcraftArena.dll"), "Server", game.Port.ToString(), game.Id.ToString(), GameMode.ToString() })
			{
				start.ArgumentList.Add(argument);
			}
			game.Process = Process.Start(start);
			Log.Info("Matchmaking: started game server " + game.Id + " (process " + game.Process.Id + ") on port " + game.Port);
			for (DateTime end = DateTime.UtcNow + StartTimeout; DateTime.UtcNow < end && !game.Process.HasExited; Thread.Sleep(200))
			{
				using (var connection = new TcpClient())
				{
					try
					{
						connection.Connect(IPAddress.Loopback, game.Port);
						instances.Add(game);
						return game;
					}
					catch (SocketException)
					{
					}
				}
			}
			Log.Warning("Matchmaking: game server " + game.Id + " does not listen");
			if (!game.Process.HasExited)
			{
				game.Process.Kill();
			}
			return null;
		}
	}
}
