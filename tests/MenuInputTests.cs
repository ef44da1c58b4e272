using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using Xunit;

/// <summary>
/// The menus as a user drives them here: no layout gives the controls a size, so the pad (a remote) moves the
/// highlight and presses, and the keyboard types.
/// </summary>
[Collection("Program")]
public class MenuInputTests
{
	[Fact]
	public void PhonePadPicksEmailTileAndOpensEmailPage()
	{
		bool opened = false;
		Exception failure = RunGame(new string[0], () => GameStarted() && Program.RootScene.GetActivePage() is AuthenticationSelectionPage, () =>
		{
			// The e-mail tile, then A moves to the bar's right button, left to its login button, and A presses it.
			Press(GamePadButton.DPadRight);
			Press(GamePadButton.A, GamePadButton.ButtonA);
			Press(GamePadButton.DPadLeft);
			Press(GamePadButton.A, GamePadButton.ButtonA);
			// A phone's pad maps the bar's middle button to ButtonY beside the menu button's Y once the page opens.
			opened = WaitFor(() => Program.RootScene.GetActivePage() is AuthenticationPage);
			Thread.Sleep(200);
		});
		Assert.Null(failure);
		Assert.True(opened);
	}

	[Fact]
	public void KeysTypedIntoKeyboardPopupLessTheBackspacedOneFillPasswordBoxOnEnter()
	{
		TextBox box = new TextBox { UsePassword = true };
		KeyboardPopup popup = null;
		Exception failure = RunGame(new string[0], () => GameStarted() && Program.RootScene.GetActivePage() != null, () =>
		{
			popup = Program.RootScene.GetUIInstance<KeyboardPopup>();
			Program.RootScene.ShowKeyboard(box);
			Thread.Sleep(300);
			Input.Keyboard.InputText += "s3crets";
			Thread.Sleep(300);
			// Backspace deletes the last character typed (the hidden text's too).
			Input.Keyboard.SetButton(KeyboardButton.Back, true);
			Thread.Sleep(100);
			Input.Keyboard.SetButton(KeyboardButton.Back, false);
			Thread.Sleep(100);
			Input.Keyboard.SetButton(KeyboardButton.Enter, true);
			Thread.Sleep(100);
			Input.Keyboard.SetButton(KeyboardButton.Enter, false);
			WaitFor(() => !popup.IsOpen);
		});
		Assert.Null(failure);
		Assert.False(popup.IsOpen);
		Assert.Equal("s3cret", box.Text);
	}

	[Fact]
	public void SceneStartOpensFileElementOverRootScene()
	{
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
		File.WriteAllText(file, "<Scene><Element XmlType=\"SoulcraftArena.UI.Cards.LogoCard,SoulcraftArena\" Identifier=\"Logo\" /></Scene>");
		BaseElement element = null;
		Exception failure = RunGame(new[] { "Scene", file }, () => Program.RootScene != null &&
			(element = Program.RootScene.GetChildren<LogoCard>().Find(card => card.Identifier == "Logo")) != null, () =>
			Thread.Sleep(500));
		File.Delete(file);
		Assert.Null(failure);
		Assert.NotNull(element);
		Assert.True(element.Visible);
	}

	/// <summary>Runs the program with the arguments in a new data folder, drives it once ready and stops it.</summary>
	private static Exception RunGame(string[] args, Func<bool> ready, Action drive)
	{
		string previous = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable,
			Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Exception failure = null;
		Thread game = new Thread(() =>
		{
			try
			{
				Program.Main(args);
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		try
		{
			game.Start();
			if (WaitFor(() => !game.IsAlive || (Program.RootScene != null && ready())) && game.IsAlive)
			{
				drive();
			}
		}
		finally
		{
			Application.Quit();
			game.Join(5000);
			Program.OverrideScene = null;
			Program.RootScene = null;
			Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previous);
		}
		return failure ?? (game.IsAlive ? new TimeoutException("the game did not stop") : null);
	}

	/// <summary>The loading scene has handed over to the root scene.</summary>
	private static bool GameStarted()
	{
		return Program.OverrideScene != null && Program.OverrideScene == Program.RootScene;
	}

	private static bool WaitFor(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > 25)
			{
				return false;
			}
			Thread.Sleep(20);
		}
		return true;
	}

	/// <summary>Holds the pad's buttons for a few frames, then waits out the menus' repeat delay.</summary>
	private static void Press(params GamePadButton[] buttons)
	{
		Array.ForEach(buttons, button => Input.GamePad.SetButton(button, true));
		Thread.Sleep(100);
		Array.ForEach(buttons, button => Input.GamePad.SetButton(button, false));
		Thread.Sleep(300);
	}
}
