/*
 * Boss attack state; each hook only forwards to the matching base enemy attack state method.
 */
using SoulcraftArena.AI.States.Enemies;

namespace SoulcraftArena.AI.States.Enemies.Boss
{
	public class BossAttackState : BaseEnemyAttackState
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
