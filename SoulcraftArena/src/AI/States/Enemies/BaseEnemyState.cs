using SoulcraftArena.Engine.FSM;

namespace SoulcraftArena.AI.States.Enemies
{
	/// <summary>
	/// AI state for all enemies.
	/// </summary>
	public abstract class BaseEnemyState : State
	{}
}
