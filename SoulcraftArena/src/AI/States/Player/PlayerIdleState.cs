/*
 * Player idle state for the state machine: it stores the given player, and its entry, update and
 * exit hooks are empty.
 */
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Entities.Units.Player;

using Delta;

namespace SoulcraftArena.AI.States.Player
{
	public class PlayerIdleState : State
	{
		private BasePlayer player;

		private long enteredIdleState;

		public PlayerIdleState(BasePlayer setPlayer)
		{
			player = setPlayer;
		}

		#region Implementation

		public override void OnEntry()
		{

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
