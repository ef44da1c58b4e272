/*
 * Player attack state: it keeps the player passed in, and its entry, update and exit hooks do
 * nothing.
 */
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.AI.States.Player
{
	public class PlayerAttackState : State
	{
		private BasePlayer player;

		public PlayerAttackState(BasePlayer setPlayer)
		{
			player = setPlayer;
		}

		public override void OnEntry()
		{

		}

		public override void OnUpdate()
		{

		}

		public override void OnExit()
		{

		}
	}
}
