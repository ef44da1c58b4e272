namespace SoulcraftArena.Entities.Units.Enemies
{
	/// <summary>
	/// State ids of a boss's state machine. Idling is 0, the id BaseEnemy.Spawn starts every enemy
	/// state machine with.
	/// </summary>
	public enum BossState
	{
		Idling,
		Moving,
		Attacking
	}
}
