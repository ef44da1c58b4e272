using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Delta.Engine;
using Delta.Utilities.Authentication;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;

namespace SoulcraftArena.Helpers
{
	/// <summary>
	/// Lobby servers the player can choose (address, name to localize, icon material), read from
	/// the optional setting "LobbyServers" ("address|name|icon" separated by ';'; this machine when
	/// unset), the chosen lobby address, and the in-game ping.
	/// </summary>
	public static class NetworkHelper
	{
		#region Constants
		private const string LobbyServersSetting = "LobbyServers";
		private const string DefaultLobbyServers = "127.0.0.1|server_local|ServerIconLocal";
		private const int PingTimeoutMs = 2000;
		#endregion

		#region Properties
		public static Tuple<string, string, string>[] AvailableServers { get; private set; }

		public static Tuple<string, string, string> SoulcraftArenaLobbyServerAddress { get; set; }

		/// <summary>Last round trip to the game server in ms (network time only).</summary>
		public static long LastPing { get; private set; }

		/// <summary>A ping was sent and its answer not yet received.</summary>
		public static bool PingPending { get; set; }
		#endregion

		#region Constructor
		static NetworkHelper()
		{
			List<Tuple<string, string, string>> servers = new List<Tuple<string, string, string>>();
			foreach (string server in Settings.Optional.Get(LobbyServersSetting, DefaultLobbyServers).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = server.Split('|');
				servers.Add(Tuple.Create(parts[0].Trim(), parts.Length > 1 ? parts[1] : parts[0], parts.Length > 2 ? parts[2] : ""));
			}
			AvailableServers = servers.ToArray();
			SoulcraftArenaLobbyServerAddress = AvailableServers.Length > 0 ? AvailableServers[0] : Tuple.Create("127.0.0.1", "", "");
		}
		#endregion

		#region Methods
		/// <summary>True if any network connection is up, or the login server is this machine (no server is contacted).</summary>
		public static bool IsOnline()
		{
			IPAddress loginServer;
			return NetworkInterface.GetIsNetworkAvailable() || (IPAddress.TryParse(LoginClient.LoginServerAddress, out loginServer) && IPAddress.IsLoopback(loginServer));
		}

		public static string GetOwnHostName()
		{
			return Dns.GetHostName();
		}

		/// <summary>Round trip to a server in ms; long.MaxValue if it doesn't answer.</summary>
		public static long Ping(string address)
		{
			try
			{
				using (Ping ping = new Ping())
				{
					PingReply reply = ping.Send(address, PingTimeoutMs);
					return reply.Status == IPStatus.Success ? reply.RoundtripTime : long.MaxValue;
				}
			}
			catch (Exception)
			{
				return long.MaxValue;
			}
		}

		/// <summary>Sends a ping to the game server unless one is still under way; PingCompleted gets the answer.</summary>
		public static void Ping()
		{
			if (PingPending)
			{
				return;
			}
			PingPending = true;
			MultiplayerSystem.Instance.EventManager.AddSendEvent(new PingEvent(MultiplayerSystem.Instance.OwnCharacter));
		}

		public static void PingCompleted(long milliseconds)
		{
			LastPing = milliseconds;
			PingPending = false;
		}
		#endregion
	}
}
