/*
 * Boss walk state; each hook only calls the matching base enemy walk state method.
 */
using SoulcraftArena.AI.States.Enemies;

namespace SoulcraftArena.AI.States.Enemies.Boss
{
	public class BossWalkState : BaseEnemyWalkState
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
