using SoulcraftArena.Engine;
using SoulcraftArena.AI;
using SoulcraftArena.AI.States.Enemies.Boss;
using Delta.Rendering;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Android.Runtime;

namespace SoulcraftArena.Entities.Units.Enemies
{
    /// <summary>
    /// Boss units have high health, tons of attacks, good state control, etc.
    /// </summary>
    [System.ComponentModel.Description("High health, big damage, tons of abilities, alone in a group.")]
    [Preserve(AllMembers = true)]
    public abstract class Boss : BaseEnemy
    {


        /// <summary>
        /// Sets properties to their default value.
        /// </summary>
        protected Boss()
            : this("Boss", Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties to their values.
        /// </summary>
        /// <param name="setName">Name of the unit.</param>
        /// <param name="setPosition">Position of the unit.</param>
        protected Boss(string setName, Vector setPosition)
            : this(setName, setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties to their values.
        /// </summary>
        /// <param name="setName">Name of the unit.</param>
        /// <param name="setPosition">Position of the unit.</param>
        /// <param name="setOrientation">Orientation of the unit.</param>
        protected Boss(string setName, Vector setPosition, Vector setOrientation)
            : base(setName, setPosition, setOrientation)
        {
            // Bosses start in Idling, which BaseEnemy.Spawn sets whenever an fsm exists.
            fsm = new SoulcraftArena.Engine.FSM.StateMachine(this);
            // States are registered under the BossState ids that the AI states use to switch
            // between each other.
            fsm.Add((int)BossState.Idling, new BossIdleState());
            fsm.Add((int)BossState.Moving, new BossWalkState());
            fsm.Add((int)BossState.Attacking, new BossAttackState());
        }
    }
}
