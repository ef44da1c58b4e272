using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.Platforms.MonoDroid.PlayServices;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers;
using SoulcraftArena;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Achievements;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.Scenes;
using Xunit;

/// <summary>
/// A match from the program's start as `Level InfiniteArena`: Start Game, the hero chosen, the match runs.
/// </summary>
[Collection("Program")]
public class MatchTests
{
	[Fact]
	public void MatchStartSpawnsTheLevelsTowersCreepsAndThePlayer()
	{
		RunMatch(game =>
		{
			BasePlayer player = MultiplayerSystem.Instance.OwnCharacter;
			Assert.Same(Program.RootScene.Level, player.ParentLevel);
			Assert.Equal(-38f, player.Position.X);
			Assert.True(player.Health > 0);
			Assert.True(WaitFor(() => Count<BaseLaneCreep>(UnitTeam.Team0) > 0 && Count<BaseLaneCreep>(UnitTeam.Team1) > 0, 20));
			// Each team gets two of the lane's four tower spawn points, its nexus at its own end.
			Assert.Equal(2, Count<BaseTower>(UnitTeam.Team0));
			Assert.Equal(2, Count<BaseTower>(UnitTeam.Team1));
			Assert.Equal(1, Count<AngelNexusTower>(UnitTeam.Team0));
			Assert.Equal(1, Count<DaemonNexusTower>(UnitTeam.Team1));
		});
	}

	[Fact]
	public void FallOfATeamsLastLaneZeroTowerEndsTheGameForTheOtherTeam()
	{
		RunMatch(game =>
		{
			Kill(Find<DaemonTower>());
			Thread.Sleep(1000);
			// The front tower falls first; its team still holds the nexus, so the match goes on.
			Assert.Equal(GameStateType.Run, game.CurrentGameStateType);
			Kill(Find<DaemonNexusTower>());
			Assert.True(WaitFor(() => game.CurrentGameStateType == GameStateType.End, 10));
			Assert.Equal(UnitTeam.Team0, Program.RootScene.Level.WinTeam);
			// The player's team won: its result counts a win on the Play games service.
			Assert.True(WaitFor(() => game.CurrentGameStateType == GameStateType.Result, 30));
			Assert.Equal(1, ((GooglePlayService)AchievementManager.achievementAPI).Steps[SoulcraftAchievements.Wins_FirstWin.ToString()]);
		});
	}

	[Fact]
	public void AfterScrollingPastTheMenusLastOptionAOnAnOptionChangesItNotSurrender()
	{
		RunMatch(game =>
		{
			bool autoSkill = Setup.AutoUpgradeSkills;
			PressPad(GamePadButton.Start);
			Assert.True(WaitFor(() => ((BaseElement)Field(game.PlayerHud, "menuPanel")).Visible, 5));
			// Down three times passes the last option to the surrender; one more Down and an Up come back to the first option.
			foreach (GamePadButton button in new[] { GamePadButton.DPadDown, GamePadButton.DPadDown, GamePadButton.DPadDown, GamePadButton.DPadDown, GamePadButton.DPadUp, GamePadButton.A })
			{
				PressPad(button);
			}
			Assert.Equal(GameStateType.Run, game.CurrentGameStateType);
			Assert.NotEqual(autoSkill, Setup.AutoUpgradeSkills);
			Setup.AutoUpgradeSkills = autoSkill;
		});
	}

	[Fact]
	public void SurrenderFromTheMenuAsksFirstAndTheNextAConfirmsIt()
	{
		RunMatch(game =>
		{
			PressPad(GamePadButton.Start);
			Assert.True(WaitFor(() => ((BaseElement)Field(game.PlayerHud, "menuPanel")).Visible, 5));
			foreach (GamePadButton button in new[] { GamePadButton.DPadDown, GamePadButton.DPadDown, GamePadButton.DPadDown, GamePadButton.A })
			{
				PressPad(button);
			}
			// The A on the surrender opens its confirm panel; it is no answer to it.
			Assert.True(((BaseElement)Field(game.PlayerHud, "surrenderConfirmPanel")).Visible);
			Assert.False(game.IsSurrenderConfirmed);
			PressPad(GamePadButton.A);
			Assert.True(game.IsSurrenderConfirmed);
		});
	}

	private static void RunMatch(Action<GameScene> check)
	{
		string previous = Environment.GetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable);
		Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable,
			Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		Exception failure = null;
		Thread thread = new Thread(() =>
		{
			try
			{
				Program.Main(new[] { "Level", "InfiniteArena" });
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		try
		{
			thread.Start();
			Assert.True(WaitFor(() => Program.OverrideScene != null && Program.OverrideScene.GetType().Name == "LevelEditorScene", 30));
			Press((BaseControl)Field(Program.OverrideScene, "startGameButton"));
			Assert.True(WaitFor(() => Program.GameScene != null && Program.GameScene.CurrentGameStateType == GameStateType.HeroSelection, 30));
			GameScene game = Program.GameScene;
			Press((BaseControl)((IList)Field(Field(game, "ingameHeroChoiceMenu"), "heroTiles"))[0]);
			Press(game.HeroChoiceMenu.ConfirmButton);
			Assert.True(WaitFor(() => game.CurrentGameStateType == GameStateType.Run, 10));
			check(game);
		}
		finally
		{
			Application.Quit();
			thread.Join(5000);
			Program.OverrideScene = null;
			Program.RootScene = null;
			Environment.SetEnvironmentVariable(DirectoryHelper.DataDirectoryVariable, previous);
			// The engine's pad mappings outlive this game in the process; the next game's pages map the same buttons.
			CommandManager.Instance.GamePadControlMapping.Clear();
		}
		Assert.Null(failure);
	}

	/// <summary>Highlights the control and presses Enter, as a keyboard user does.</summary>
	private static void Press(BaseControl control)
	{
		BaseElement.HighlightedElement = control;
		Input.Keyboard.SetButton(KeyboardButton.Enter, true);
		Thread.Sleep(150);
		Input.Keyboard.SetButton(KeyboardButton.Enter, false);
		Thread.Sleep(150);
	}

	/// <summary>Presses and releases a pad button, as a gamepad user does.</summary>
	private static void PressPad(GamePadButton button)
	{
		Input.GamePad.SetButton(button, true);
		Thread.Sleep(150);
		Input.GamePad.SetButton(button, false);
		Thread.Sleep(150);
	}

	/// <summary>The level is paused while the player deals the killing blow, so no tick runs meanwhile.</summary>
	private static void Kill(BaseUnit unit)
	{
		Program.RootScene.Level.IsPaused = true;
		Thread.Sleep(100);
		unit.TakeDamage(MultiplayerSystem.Instance.OwnCharacter, new Damage(1000000, new ArmorModifiers(), DamageType.Direct), false);
		Program.RootScene.Level.IsPaused = false;
	}

	private static T Find<T>() where T : BaseUnit
	{
		T found = null;
		Program.RootScene.Level.ForEachEntity(entity =>
		{
			found = found ?? (entity.GetType() == typeof(T) && !((BaseUnit)entity).IsDead ? (T)entity : null);
			return true;
		});
		return found;
	}

	private static int Count<T>(UnitTeam team) where T : BaseUnit
	{
		int count = 0;
		Program.RootScene.Level.ForEachEntity(entity =>
		{
			T unit = entity as T;
			count += unit != null && unit.Team == team && !unit.IsDead && unit.IsActive ? 1 : 0;
			return true;
		});
		return count;
	}

	private static object Field(object owner, string name)
	{
		return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
	}

	private static bool WaitFor(Func<bool> condition, double seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < seconds)
		{
			Thread.Sleep(50);
		}
		return condition();
	}
}
