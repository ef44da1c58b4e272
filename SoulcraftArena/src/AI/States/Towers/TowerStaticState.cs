/*
 * Behaviour for a tower that stays in place: it takes its facing from the rotation of its current
 * spawn point and fires its first skill whenever that skill is ready.
 */
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.Enemies;
using SoulcraftArena.Entities.Units.Enemies.Towers;

namespace SoulcraftArena.AI.States.Towers
{
    public class TowerStaticState : BaseEnemyState
    {
        public override void OnEntry()
        {
        }

        public override void OnUpdate()
        {
            Tower tower = Unit as Tower;

            // Non-tower units and dead towers do nothing in this state.
            if(tower == null || tower.IsDead)
            {
                return;
            }

            if(tower.CurrentSpawnPointEntity != null)
            {
                // Orientation is rebuilt each update from the spawn point's rotation, carried in
                // the Z component.
                tower.Orientation = new Vector(0, 0, tower.CurrentSpawnPointEntity.Rotation);
            }

            if (tower.SkillSystem.IsSkillReady(Skills.SkillSlotType.First))
            {
                // Fired with a zero direction vector, since the tower does not aim.
                tower.SkillSystem.Skills[0].Activate(false, Vector.Zero);
            }
        }

        public override void OnExit()
        {
        }
    }
}
