using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Delta.Utilities.Authentication;
using Delta.Utilities.Authentication.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Tracker;
using SoulcraftArena.Authentication;
using SoulcraftArena.Multiplayer;
using SoulcraftVersionInfo;
using Xunit;

/// <summary>Tests that start the stand-in servers in this process; their ports are fixed, so they run alone.</summary>
[CollectionDefinition("StandInServers", DisableParallelization = true)]
public class StandInServersCollection : ICollectionFixture<StandInServers>
{
}

/// <summary>The stand-in servers with their keys in the tests' folder, a new data folder for the stored login, and the tracker.</summary>
public class StandInServers : IDisposable
{
	private readonly BaseServer[] parts;
	private readonly string previousData = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);

	public StandInServers()
	{
		// The clients connect by waiting on ConnectAsync while the game, its servers and the tests block threads of the
		// pool: enough threads from the start, so a connect is not left waiting for the pool to grow.
		ThreadPool.SetMinThreads(64, 64);
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		// The game's start makes the tracker that a sign-in reports to.
		Tracker.Create(new Config { UserId = -1 });
		Servers.Program.MakeKeys();
		parts = Servers.Program.Start();
	}

	/// <summary>Starts the lobby part again with another equipment file.</summary>
	public void RestartLobby(string equipmentFile)
	{
		int lobby = Array.FindIndex(parts, part => part is Servers.LobbyPart);
		parts[lobby].Dispose();
		parts[lobby] = new Servers.LobbyPart(equipmentFile);
	}

	public void Dispose()
	{
		foreach (BaseServer part in parts)
		{
			part.Dispose();
		}
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previousData);
	}
}

[Collection("StandInServers")]
public class LoginTests
{
	private const AuthenticationMode Mode = AuthenticationMode.UsernamePassword;

	private static string NewEmail()
	{
		return Guid.NewGuid().ToString("N") + "@example.com";
	}

	[Fact]
	public void RegisteredAccountSignsInWithATokenAndIsStored()
	{
		string email = NewEmail();
		Assert.False(Authenticator.Instance.Register(email, "secret", Mode).IsError);
		Assert.False(Authenticator.Instance.SignIn(email, "secret", Mode).IsError);
		Assert.True(Authenticator.Instance.IsAuthenticated);
		Assert.False(Authenticator.Instance.IsTokenExpired);
		// The stored login signs in again, as the game's start does.
		var stored = new LoginData();
		stored.Load();
		Assert.Equal((email, Mode), (stored.Username, stored.AuthenticationMode));
		Assert.False(Authenticator.Instance.SignIn().IsError);
	}

	[Fact]
	public void TakenEmailAndWrongPasswordGiveTheirStatus()
	{
		string email = NewEmail();
		Assert.False(Authenticator.Instance.Register(email, "secret", Mode).IsError);
		NetworkErrorData taken = Authenticator.Instance.Register(email, "other", Mode);
		Assert.Equal((true, (byte)StatusCode.UsernameAlreadyExists), (taken.IsError, taken.StatusCode));
		NetworkErrorData wrong = Authenticator.Instance.SignIn(email, "wrong", Mode);
		Assert.Equal((true, (byte)StatusCode.UsernamePasswordWrong), (wrong.IsError, wrong.StatusCode));
	}

	[Fact]
	public void GameServerAdmitsIssuedTokensAndRefusesForgedOnes()
	{
		string email = NewEmail();
		Authenticator.Instance.Register(email, "secret", Mode);
		Assert.False(Authenticator.Instance.SignIn(email, "secret", Mode).IsError);
		EncryptedUserIdTokenData issued = Authenticator.Instance.AuthenticationData;

		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		long admitted = -1;
		MultiplayerSystem.Instance.UnkownPlayerJoined = client =>
		{
			admitted = ((EncryptedUserIdTokenData)client.RemoteAuthenticationData).UserId;
			return false;
		};
		try
		{
			using (var server = new MPServer(port))
			{
				using (var forged = new Client("127.0.0.1", port, SoulcraftVersion.ProtocolVersion, (byte)AuthenticationMode.WelvofenToken,
					new EncryptedMPUserIdTokenData(issued.UserId, RandomHelper.GetRandomBytes(32), -1, 0), 3, 5000))
				{
					forged.Connect();
					// Refused: the server closes the connection.
					for (int wait = 0; wait < 400 && !forged.ErrorData.IsError; wait++)
					{
						Thread.Sleep(50);
					}
					Assert.True(forged.ErrorData.IsError);
				}
				Assert.Equal(-1, admitted);

				using (var player = new Client("127.0.0.1", port, SoulcraftVersion.ProtocolVersion, (byte)AuthenticationMode.WelvofenToken,
					new EncryptedMPUserIdTokenData(issued.UserId, issued.Token, -1, 0), 3, 5000))
				{
					player.Connect();
					for (int wait = 0; wait < 400 && admitted == -1; wait++)
					{
						Thread.Sleep(50);
					}
				}
				Assert.Equal(issued.UserId, admitted);
			}
		}
		finally
		{
			MultiplayerSystem.Instance.Dispose();
		}
	}
}
