// Stand-in for the game's outside servers, which are not here: one program whose parts listen on this machine
// (127.0.0.1) on the ports the game's clients use, one file per part: LoginPart.cs (login server, 5045),
// FriendPart.cs (friend server, 5044), LobbyPart.cs (lobby server, 5042, with Matchmaking.cs) and GimPart.cs
// (game-instance manager, 5043). The parts share the accounts of Accounts.cs while the program runs.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;

namespace Servers
{
	public static class Program
	{
		/// <summary>The game's program folder: its build output beside this one (SoulcraftArena/bin/configuration/framework).</summary>
		public static string GameDirectory
		{
			get
			{
				var own = new DirectoryInfo(DirectoryHelper.GetBaseDirectory());
				return Path.Combine(own.Parent.Parent.Parent.Parent.Parent.FullName, "SoulcraftArena", "bin", own.Parent.Name, own.Name);
			}
		}

		public static void Main(string[] args)
		{
			MakeKeys(GameDirectory);
			Start();
			Console.WriteLine("Stand-in servers listen on 127.0.0.1: login " + LoginPart.Port + ", friend " + FriendPart.Port + ", lobby " + LobbyPart.Port + ", game-instance manager " + GimPart.Port + ". Keys written to " + GameDirectory + ". Stop with Ctrl+C.");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>Starts every part; disposing a part stops it.</summary>
		public static BaseServer[] Start()
		{
			return new BaseServer[] { new LoginPart(), new FriendPart(), new LobbyPart(), new GimPart() };
		}

		/// <summary>Makes the RSA key pair (private.key, public.key) in this program's folder unless it is there, and copies it
		/// into the given folders: the game encrypts with public.key, this program and the game server decrypt with private.key.</summary>
		public static void MakeKeys(params string[] copyTo)
		{
			string own = DirectoryHelper.GetBaseDirectory();
			if (!File.Exists(Path.Combine(own, "private.key")) || !File.Exists(Path.Combine(own, "public.key")))
			{
				using (RSA rsa = RSA.Create(2048))
				{
					File.WriteAllText(Path.Combine(own, "private.key"), rsa.ToXmlString(true));
					File.WriteAllText(Path.Combine(own, "public.key"), rsa.ToXmlString(false));
				}
			}
			foreach (string folder in copyTo)
			{
				Directory.CreateDirectory(folder);
				File.Copy(Path.Combine(own, "private.key"), Path.Combine(folder, "private.key"), true);
				File.Copy(Path.Combine(own, "public.key"), Path.Combine(folder, "public.key"), true);
			}
		}
	}
}
