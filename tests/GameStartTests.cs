using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Delta.Engine;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftVersionInfo;
using Xunit;

/// <summary>The program's starts share Program's and the engine's static state, so they run alone.</summary>
[CollectionDefinition("Program", DisableParallelization = true)]
public class ProgramCollection
{
}

[Collection("Program")]
public class GameStartTests
{
	/// <summary>Runs Program.Main on its own thread until the root scene shows its first page, then checks, then quits.</summary>
	private static void RunGame(Action<string, BaseMainPage> check)
	{
		string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		string previous = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, data);
		Exception failure = null;
		Thread game = new Thread(() =>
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
		BaseMainPage page = null;
		try
		{
			game.Start();
			Stopwatch clock = Stopwatch.StartNew();
			while (game.IsAlive && clock.Elapsed.TotalSeconds < 25 && !(Program.OverrideScene != null &&
				Program.OverrideScene == Program.RootScene && (page = Program.RootScene.GetActivePage()) != null && page.Visible))
			{
				Thread.Sleep(20);
			}
			check(data, page);
		}
		finally
		{
			Application.Quit();
			game.Join(5000);
			Program.OverrideScene = null;
			Program.RootScene = null;
			Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previous);
		}
		Assert.Null(failure);
		Assert.False(game.IsAlive);
	}

	[Fact]
	public void GameStartReachesRootSceneWithItsFirstPageOpen()
	{
		RunGame((data, page) =>
		{
			// No account is stored in a new data folder, so the start asks the user to sign in.
			Assert.IsType<AuthenticationSelectionPage>(page);
			Assert.True(page.Visible);
			Assert.True(File.Exists(Path.Combine(data, ".nomedia")));
		});
	}

	// The lobby sends the user's votes with the account details; more than five make the game ad-free.
	[Fact]
	public void AdsStopForUsersWithMoreThanFiveVotes()
	{
		RunGame((data, page) =>
		{
			Assert.NotNull(page);
			Program.RootScene.UserInfo.Votes = 5;
			Assert.False(SoulcraftVersion.IsAdFree);
			Program.RootScene.UserInfo.Votes = 6;
			Assert.True(SoulcraftVersion.IsAdFree);
		});
	}
}
