/*
 * Checks the state machine and the grid pathfinder. RecordingState writes its entries, updates and
 * exits into one list that both states share, so the first test can compare the order of a whole
 * run of Tick calls. LoadGrid builds a level node with positioned Node children and loads a
 * Pathfinder from it. The second test then queries that pathfinder with and without a gap in a
 * wall.
 */
using System.Collections.Generic;
using System.Linq;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Engine.Pathfinding;
using Xunit;

public class OwnTypesTests
{
	/// <summary>
	/// A state that logs each callback as its name plus "entry", "update" or "exit"; SwitchTo stays
	/// -1 to remain, or holds the key to change to during the next update.
	/// </summary>
	private class RecordingState : State
	{
		private readonly string name;
		private readonly List<string> log;
		public int SwitchTo = -1;

		public RecordingState(string setName, List<string> setLog)
		{
			name = setName;
			log = setLog;
		}

		public override void OnEntry() { log.Add(name + " entry"); }
		public override void OnExit() { log.Add(name + " exit"); }

		public override void OnUpdate()
		{
			log.Add(name + " update");
			if (SwitchTo >= 0)
			{
				// Per the expected log, setting State here runs the old state's exit and the new
				// state's entry within the same Tick, and the new state gets its first update on
				// the following Tick.
				StateMachine.State = SwitchTo;
			}
		}
	}

	[Fact]
	public void StateMachineEntersUpdatesAndExitsInOrder()
	{
		var log = new List<string>();
		var machine = new StateMachine(null);
		var walk = new RecordingState("walk", log);
		var attack = new RecordingState("attack", log);
		machine.Add(0, walk);
		machine.Add(1, attack);

		// The first Tick enters the state added under key 0 and then updates it.
		machine.Tick();
		walk.SwitchTo = 1;
		machine.Tick();
		machine.Tick();
		// An attack state hands back to whichever state ran before it.
		attack.SwitchTo = machine.LastState;
		machine.Tick();

		Assert.Equal(new[] { "walk entry", "walk update", "walk update", "walk exit", "attack entry",
			"attack update", "attack update", "attack exit", "walk entry" }, log);
		Assert.Equal(0, machine.State);
		Assert.Equal(1, machine.LastState);
	}

	/// <summary>A 5 x 5 grid of nodes one apart with a wall at x = 2 that leaves y = 4 open, or none.</summary>
	private static Pathfinder LoadGrid(bool gapInWall)
	{
		var root = new XmlNode("Level");
		XmlNode node = root.AddChild("Pathfinder");
		node.AddAttribute("NodeDistance", "1");
		for (int x = 0; x < 5; x++)
		{
			for (int y = 0; y < 5; y++)
			{
				if (x != 2 || (gapInWall && y == 4))
				{
					node.AddChild("Node").AddAttribute("Position", new Vector(x, y, 0).ToString());
				}
			}
		}
		return new XmlInfo(root).LoadFromXml<Pathfinder>(node);
	}

	[Fact]
	public void PathfinderGoesRoundAWallAndStopsBeforeAClosedOne()
	{
		PathNode[] path = LoadGrid(true).Find(new Vector(0, 0, 0), new Vector(4.2f, 0, 0));
		Assert.Equal(new Vector(0, 0, 0), path[0].Position);
		Assert.Equal(new Vector(4, 0, 0), path.Last().Position);
		Assert.Contains(path, n => n.Position == new Vector(2, 4, 0));
		for (int i = 1; i < path.Length; i++)
		{
			// Neighbours are 1 apart straight and about 1.41 apart diagonally, so keeping every
			// step under 1.5 means no node was skipped.
			Assert.True(Vector.Distance(path[i - 1].Position, path[i].Position) < 1.5f);
		}

		// No way through: the path ends on this side of the wall, nearest to the goal.
		path = LoadGrid(false).Find(new Vector(0, 0, 0), new Vector(4, 0, 0));
		// (1, 0, 0) is 3 from the goal, and every other node left of the wall is farther.
		Assert.Equal(new Vector(1, 0, 0), path.Last().Position);
	}
}
