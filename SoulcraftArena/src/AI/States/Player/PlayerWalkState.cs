/*
 * Plans a player's walk: on entry it picks the target, asks the level's pathfinder for a node path
 * from the unit's position, and resets to the first node; the node properties index that path,
 * while update and exit do nothing.
 */
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Engine.Pathfinding;

using Delta.Engine;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.AI.States.Player
{
	public class PlayerWalkState : State
	{
		private readonly BasePlayer player;

		protected PathNode[] walkPath;
		protected int currentNodeId;

		private bool reachedLastNode;
		private Vector target;

		private long entryTime;

		public PlayerWalkState(BasePlayer setPlayer)
		{
			player = setPlayer;
		}

		#region Properties

		protected Pathfinder pathfinder
		{
			get { return this.Unit.ParentLevel.Pathfinder; }
		}

		protected PathNode currentNode
		{
			get { return this.walkPath[this.currentNodeId]; }
		}

		/// <summary>
		/// Once the current node is the last, this returns that last node again instead of reading
		/// past the array.
		/// </summary>
		protected PathNode nextNode
		{
			get
			{
				if ((this.currentNodeId + 1) < this.walkPath.Length)
				{
					return this.walkPath[this.currentNodeId + 1];
				}

				return this.walkPath[this.walkPath.Length - 1];
			}
		}

		protected PathNode endNode
		{
			get { return this.walkPath[this.walkPath.Length - 1]; }
		}

		public Vector TargetPosition { get; set; }

		#endregion

		#region Implementation

		public override void OnEntry()
		{
			// AI-controlled players chase their target unit's current position; others keep
			// TargetPosition as it was set from outside.
			if (this.player.AIControlled && this.Unit.TargetUnit != null)
			{
				this.TargetPosition = this.Unit.TargetUnit.Position;
			}

			this.walkPath = this.pathfinder.Find(this.Unit.Position, this.TargetPosition);

			this.currentNodeId = 0;

			this.target = this.TargetPosition;
			this.reachedLastNode = false;

			this.entryTime = Time.Milliseconds;
		}

		public override void OnUpdate()
		{
		}

		public override void OnExit()
		{
		}

		#endregion
	}
}
