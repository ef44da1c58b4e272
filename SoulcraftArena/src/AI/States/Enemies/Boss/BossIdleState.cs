/*
 * Boss idle state; each hook only calls the matching base enemy idle state method.
 */
using SoulcraftArena.AI.States.Enemies;

namespace SoulcraftArena.AI.States.Enemies.Boss
{
	public class BossIdleState : BaseEnemyIdleState
	{
		public override void OnEntry()
		{
			base.OnEntry();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
		}

		public override void OnExit()
		{
			base.OnExit();
		}
	}
}
